// Stand-in for the analytics web service that the game reports its play figures to. It listens
// on 127.0.0.1, keeps each user's record of a game in memory, answers the two calls the game
// makes (orientdb/analytics/add and orientdb/analytics/select) and prints a line per request.
// It checks no password: sign-in is not rebuilt.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class AnalyticsServer
{
    static readonly string[] Figures = { "Session", "Stories_counter", "Total", "Stories_incomplete", "Stories_complete" };
    static readonly ConcurrentDictionary<string, Dictionary<string, double>> records = new ConcurrentDictionary<string, Dictionary<string, double>>();

    /// <summary>Port from the first argument, else ANALYTICS_PORT, else 5080.</summary>
    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ANALYTICS_PORT") ?? "5080");
        Start(port);
        Console.WriteLine("Analytics stand-in listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string path = context.Request.Url.AbsolutePath.Trim('/');
        string key = form["Game"] + "/" + form["User"];
        Dictionary<string, double> record;
        string reply;
        context.Response.StatusCode = 200;
        if (path == "orientdb/analytics/add")
        {
            records[key] = Figures.ToDictionary(f => f, f => double.Parse(form[f] ?? "0", CultureInfo.InvariantCulture));
            reply = "{\"result\":\"added\"}";
        }
        else if (path == "orientdb/analytics/select")
        {
            reply = records.TryGetValue(key, out record) ? "[" + JsonSerializer.Serialize(record) + "]" : "[]";
        }
        else
        {
            context.Response.StatusCode = 404;
            reply = "{\"result\":\"no such call\"}";
        }
        string sent = string.Join(" ", form.AllKeys.Where(k => k != "Password").Select(k => k + "=" + form[k]));
        Console.WriteLine("[analytics] " + path + " " + sent + " -> " + reply);
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
