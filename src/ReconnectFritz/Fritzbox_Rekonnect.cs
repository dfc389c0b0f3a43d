/*
 * Sends one SOAP POST to the router's UPnP WANCommonInterfaceConfig service calling GetAddonInfos,
 * and returns the raw XML reply. ReconnectFritzBox posts the fixed envelope from xmldata, reads
 * the whole response, then also saves it to a file. Main runs it once.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace ReconnectFritz
{
    public class FritzReconnect
    {

        private string xmldata = "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><u:GetAddonInfos xmlns:u=\"urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1\" /></s:Body></s:Envelope>";

        public string ReconnectFritzBox()
        {

            string result = null;


            var myReq = (HttpWebRequest)WebRequest.Create("http://fritz.box:49000/igdupnp/control/WANCommonIFC1");

            myReq.Method = "POST";
            myReq.ContentType = "text/xml; charset=utf-8";
            myReq.Headers.Add("SOAPACTION", "urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1#GetAddonInfos");
            myReq.ProtocolVersion = HttpVersion.Version11;
            myReq.Credentials = CredentialCache.DefaultCredentials;

            // The character count equals the byte count only because the envelope is pure ASCII
            // and is written with an ASCII writer.
            myReq.ContentLength = xmldata.Length;



            using (var strm = myReq.GetRequestStream())
            {

                using (var sw = new System.IO.StreamWriter(strm, Encoding.ASCII))
                {

                    sw.Write(xmldata);
                    // Closing flushes the envelope into the request body, which must be complete
                    // before GetResponse is called.
                    sw.Close();


                    var myResp = myReq.GetResponse();
                    using (var sr = new System.IO.StreamReader(myResp.GetResponseStream()))
                    {

                        result = sr.ReadToEnd();

                    }
                }
            }


            // Overwrites fritz_test.txt in the working directory on each run.
            StreamWriter writer = new StreamWriter(Environment.CurrentDirectory + @"\fritz_test.txt");
            writer.WriteLine(result);
            writer.Close();

            return result;
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            FritzReconnect fritz = new FritzReconnect();
            // The returned text is discarded, so the file is the only output.
            fritz.ReconnectFritzBox();

        }
    }
}
