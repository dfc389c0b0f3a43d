/*
 * Sends a SOAP GetAddonInfos request to the WANCommonInterfaceConfig UPnP control endpoint of a
 * router on port 49000. It then saves the raw XML reply to a text file beside the executable and
 * returns it.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace FritzTraffic
{
    public class FritzReconnect
    {
        private string xmldata = "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><u:GetAddonInfos xmlns:u=\"urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1\" /></s:Body></s:Envelope>";

        public string ReconnectFritzBox(string host)
        {
            string response = null;

            string exepath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // An empty host falls back to fritz.box, and any other value, such as an IP address,
            // is used as given.
            if (host == "")
            {
                host = "fritz.box";
            }
            string url = "http://" + host + ":49000/igdupnp/control/WANCommonIFC1";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "text/xml; charset=utf-8";
            req.Headers.Add("SOAPACTION", "urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1#GetAddonInfos");
            req.ProtocolVersion = HttpVersion.Version11;
            req.Credentials = CredentialCache.DefaultCredentials;

            // Length in characters equals length in bytes here, because the envelope is pure ASCII
            // and is written with ASCII encoding.
            req.ContentLength = xmldata.Length;
            using (Stream str = req.GetRequestStream())
            {
                using (StreamWriter writer = new StreamWriter(str, Encoding.ASCII))
                {
                    writer.Write(xmldata);
                    // Closing the writer finishes the request body, so GetResponse can send the
                    // request and read the reply.
                    writer.Close();

                    using (StreamReader reader = new StreamReader(req.GetResponse().GetResponseStream()))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
            // Overwrites fritz_test.txt on each call.
            StreamWriter sw = new StreamWriter(exepath + "\\fritz_test.txt");
            sw.WriteLine(response);
            sw.Close();
            return response;
        }
    }
}
