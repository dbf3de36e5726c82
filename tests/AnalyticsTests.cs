/*
 * Checks the analytics exchange against a local HTTP listener. With nothing listening, start-up
 * prints an error but still shows the books. With the service running, the game selects the user's
 * figures and sends an add after a story is played. On a kept-prefs restart, the saved Session
 * count decides whether the saved figures are sent or replaced by the service's. ANALYTICS_URL is
 * pointed at a free loopback port for the test and set back afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
    /// <summary>
    /// Binding port 0 makes the OS choose an unused loopback port. The probe is stopped at once so
    /// that AnalyticsServer can bind the same number.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void FiguresAreSentWhenNewerAndTakenFromTheServiceOtherwise()
    {
        int port = FreePort();
        Environment.SetEnvironmentVariable("ANALYTICS_URL", "http://127.0.0.1:" + port + "/");
        try
        {
            // Nothing listens on the port yet, so the test expects an error line and still the
            // book panel.
            Game.Start();
            Game.Await("Error ");
            Assert.True(Game.Shown("BookPanel"));

            HttpListener service = AnalyticsServer.Start(port);
            Game.Start();
            Game.Await("[analytics] orientdb/analytics/select Game=Story User=1001");
            Game.Do("click BooksNext");
            Game.Do("click Cover", 3f);
            Game.Do("click StoryClose");
            Game.Do("click BooksBack");
            Game.Do("click Cover", 2.5f);
            Game.Do("click Play", 25f);
            Game.Await("add Game=Story User=1001 Session=1 Stories_complete=1 Stories_incomplete=1 Stories_counter=1");

            // Saved Session 0 is below the service's Session 1, so the saved figures are expected
            // to be overwritten with the service's (Session 1, Stories_complete 1).
            PlayerPrefs.SetString("storyAnalytics", "{\"Session\":0,\"Stories_complete\":7}");
            Game.Start(true);
            Game.Await("\n[{\"Session\":1,");
            Assert.Contains("\"Session\":1,", PlayerPrefs.GetString("storyAnalytics"));
            Assert.Contains("\"Stories_complete\":1}", PlayerPrefs.GetString("storyAnalytics"));

            // Session 5 is above the service's, so the saved figures are expected to go out in an
            // add instead.
            PlayerPrefs.SetString("storyAnalytics", "{\"Session\":5,\"Stories_complete\":7}");
            Game.Start(true);
            Game.Await("add Game=Story User=1001 Session=5 Stories_complete=7");
            service.Stop();
        }
        finally
        {
            // Uses the same default that Game.Load would set, so later tests never reach a running
            // service.
            Environment.SetEnvironmentVariable("ANALYTICS_URL", "http://127.0.0.1:1/");
        }
    }
}
