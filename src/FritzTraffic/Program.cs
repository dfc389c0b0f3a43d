/*
 * Sends one request to the host given as the first command-line argument, and does nothing when no
 * argument is given.
 */
using System;

namespace FritzTraffic
{
    class Program
    {
        static void Main(string[] args)
        {
            var commandLine = Environment.GetCommandLineArgs();
            if (commandLine.Length != 1)
            {
                var reconnect = new FritzReconnect();
                reconnect.ReconnectFritzBox(commandLine[1]);
            }
        }
    }
}
