/*
 * Tests both reconnect programs against the local router service: the static constructor starts
 * that service once, and each test passes its job to Ask, which checks the SOAP reply and the file
 * the job writes.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace FritzTests
{
    // Each test asks the router stand-in, which the tests start themselves, and reads the file the job leaves.
    public class JobTests
    {
        /// <summary>
        /// Runs once before the first test; the background thread keeps the endless Serve loop from
        /// holding the test process open.
        /// </summary>
        static JobTests()
        {
            var listener = Router.Program.Listen();
            new Thread(() => Router.Program.Serve(listener)) { IsBackground = true }.Start();
        }

        static void Ask(Func<string> job, string folder)
        {
            string file = Path.Combine(folder, "fritz_test.txt");
            // Deleting first means a file left by an earlier run cannot satisfy the final
            // assertion.
            File.Delete(file);
            string response = job();
            Assert.Contains("<u:GetAddonInfosResponse xmlns:u=\"urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1\">", response);
            // The file must hold exactly the reply followed by one line break.
            Assert.Equal(response + Environment.NewLine, File.ReadAllText(file));
        }

        static readonly string besideFritzTraffic = Path.GetDirectoryName(typeof(FritzTraffic.FritzReconnect).Assembly.Location);

        [Fact]
        public void FritzTrafficAsksTheGivenHostAndSavesTheAnswerBesideItself()
        {
            Ask(() => new FritzTraffic.FritzReconnect().ReconnectFritzBox("localhost"), besideFritzTraffic);
        }

        [Fact]
        public void FritzTrafficAsksFritzBoxForAnEmptyHost()
        {
            Ask(() => new FritzTraffic.FritzReconnect().ReconnectFritzBox(""), besideFritzTraffic);
        }

        [Fact]
        public void ReconnectFritzAsksFritzBoxAndSavesTheAnswerInTheWorkingFolder()
        {
            Ask(() => new ReconnectFritz.FritzReconnect().ReconnectFritzBox(), Environment.CurrentDirectory);
        }
    }
}
