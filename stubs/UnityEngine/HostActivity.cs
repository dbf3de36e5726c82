// Stand-in for the Android app that hosts the game and for its robot: it prints each thing the
// robot or the app would do, one line each, and answers through UnitySendMessage on the engine's
// clock, as the app does.
using System;
using System.IO;

namespace UnityEngine
{
    public class HostActivity
    {
        public static readonly HostActivity INSTANCE = new HostActivity();
        int utterances;
        int speaking;

        static void Send(string method, string text = "")
        {
            Player.Schedule(0f, null, () =>
            {
                GameObject receiver = GameObject.Find("AndroidInterface");
                if (receiver != null)
                {
                    receiver.SendMessage(method, text);
                }
            });
        }

        /// <summary>Speaking takes longer the longer the text; a new text cuts the one before.</summary>
        public void speakTTS(string text)
        {
            Console.WriteLine("[robot says] " + text);
            int utterance = ++utterances;
            speaking = utterance;
            Send("OnTTSStarted");
            Player.Schedule(0.4f + 0.05f * text.Length, null, () =>
            {
                if (speaking == utterance)
                {
                    speaking = 0;
                    Send("OnTTSComplete");
                }
            });
        }

        public void stopTTS()
        {
            Console.WriteLine("[robot] stop speaking");
            if (speaking != 0)
            {
                speaking = 0;
                Send("OnTTSComplete");
            }
        }

        public void expressionPlay(string text)
        {
            Console.WriteLine("[robot expression] " + text);
        }

        public void robotConnect(string robot)
        {
            Console.WriteLine("[host] connect robot " + robot);
            Send("OnRobotConnect", robot);
        }

        public void onGameStart()
        {
            Console.WriteLine("[host] game started");
        }

        public void onGameEnd()
        {
            Console.WriteLine("[host] game ended");
        }

        public void startStatsEnquiry()
        {
            Console.WriteLine("[host] stats enquiry");
        }

        public string getBaseURL()
        {
            return Environment.GetEnvironmentVariable("ANALYTICS_URL") ?? "http://127.0.0.1:5080/";
        }

        public string getUserData()
        {
            return File.ReadAllText(Environment.GetEnvironmentVariable("USER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "user.json"));
        }
    }
}
