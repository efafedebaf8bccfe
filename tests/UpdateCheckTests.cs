/*
 * Each test gets a new local server listing Mushy at 2.0 on a free loopback port, with
 * UPDATE_SERVER set to its address; Dispose stops the server and clears the variable. The tests
 * cover an older and an equal version, no server, a refused version, the connection probe and the
 * program's start.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CheckForUpdate;
using Mushy.Properties;
using UpdateServer;
using Xunit;

namespace Mushy.Tests
{
    //One class, since UPDATE_SERVER is set for the whole process.
    public class UpdateCheckTests : IDisposable
    {
        private readonly String address = "http://127.0.0.1:" + FreePort();
        private readonly Server server;

        public UpdateCheckTests()
        {
            server = new Server(address + "/", new[] { "Mushy=2.0" });
            server.Start();
            Environment.SetEnvironmentVariable("UPDATE_SERVER", address);
        }

        public void Dispose()
        {
            server.Stop();
            Environment.SetEnvironmentVariable("UPDATE_SERVER", null);
        }

        /// <summary>
        /// Binding port 0 lets the system assign an unused port; its number is read and the port
        /// freed for the server to bind.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Theory]
        [InlineData("1.5", true)]
        [InlineData("2.0", false)]
        public void ReportsAnUpdateOnlyBelowTheNewestVersion(String version, bool expected)
        {
            Assert.Equal(expected, new UpdateCheck().CheckForUpdatesToSoftware("Mushy", version));
        }

        [Fact]
        public void NoServerMeansNoUpdate()
        {
            // Points the check at a new free port where nothing listens, so the expected answer is
            // no update rather than an error.
            Environment.SetEnvironmentVariable("UPDATE_SERVER", "http://127.0.0.1:" + FreePort());
            Assert.False(new UpdateCheck().CheckForUpdatesToSoftware("Mushy", "1.5"));
        }

        [Fact]
        public void ARefusedCheckThrowsToTheCaller()
        {
            // The server answers 400 to an unparsable version, and the test expects that to reach
            // the caller as a WebException instead of false.
            Assert.Throws<WebException>(() => new UpdateCheck().CheckForUpdatesToSoftware("Mushy", "not a version"));
        }

        [Fact]
        public void TheProbeFindsOnlyAServerThatAnswers()
        {
            Assert.True(new UpdateCheck().CheckForInternetConnection(address));
            Assert.False(new UpdateCheck().CheckForInternetConnection("not a url"));
        }

        //The program's start, as it runs: the about text, then the answer of the update check.
        [Fact]
        public void TheStartShowsTheAboutTextAndTheUpdate()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Invoking the parameterless Main runs it in this process, so its output goes into
                // the captured writer and its update check sees this test's UPDATE_SERVER.
                typeof(Resources).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains(Resources.about, output.ToString());
            Assert.Contains("An update is available.", output.ToString());
        }
    }
}
