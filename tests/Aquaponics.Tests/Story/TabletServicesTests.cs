/*
 * Sends the tablet's feedback form to a local HTTP listener and checks the posted body. A free
 * loopback port is chosen, and a background task answers every request with 200 and keeps the body
 * of the request on /feedback. The server address setting points at the listener only while the
 * game starts and the form is submitted, then is restored.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Quantum.Seed.Modules.ServerRequest;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Story
{
    public class TabletServicesTests : StoryFixture
    {
        [Fact]
        public void TheFeedbackFormIsSentToTheConfiguredAddress()
        {
            int port = freePort();
            using HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The tracker posts to the same address; the feedback is the request on /feedback.
            string received = null;
            // GetContext blocks until a request arrives, so the loop rechecks the confirmation
            // text only between requests.
            Task.Run(() =>
            {
                while (!shownText("Your feedback has been sent. Thank you!"))
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    if (context.Request.Url.AbsolutePath == "/feedback")
                    {
                        received = body;
                    }
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                }
            });
            // The previous value is kept so the finally block can put it back, or remove the
            // variable if it was unset.
            string previous = Environment.GetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING);
            Environment.SetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING, "http://127.0.0.1:" + port + "/");
            try
            {
                startStory();
                run("action UI/ToggleTablet");
                run("click feedbackFormButton/tab_btn");
                run("type nameText Ann");
                run("type emailText ann@example.org");
                run("type contentText More fish please");
                run("click submitButton");
                // Polls up to 100 times, sleeping 20 ms and advancing the game 0.1 s each time, so
                // the request can be sent and the confirmation shown.
                for (int i = 0; i < 100 && !shownText("Your feedback has been sent. Thank you!"); i++)
                {
                    Thread.Sleep(20);
                    run("wait 0.1");
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING, previous);
            }

            Assert.Contains("More fish please", received);
            Assert.Contains("ann@example.org", received);
        }

        private static int freePort()
        {
            // Binding to port 0 lets the OS pick a free loopback port, which is read from the
            // bound endpoint before the probe releases it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
