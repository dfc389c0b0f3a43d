// Stand-in for the home router's UPnP control service (port 49000): not the device, only what the
// programs call. It answers each POST with the SOAP action named in its header and the figures it
// has counted itself: bytes received, bytes sent and requests served so far. Like a conforming SOAP
// endpoint, it answers a fault (HTTP 500) when the envelope is not in the SOAP 1.1 namespace or the
// body calls another operation than the header names.
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Router
{
    public class Program
    {
        static long received, sent, served;
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            Serve(Listen());
        }

        public static HttpListener Listen()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://+:49000/igdupnp/control/WANCommonIFC1/");
            listener.Start();
            return listener;
        }

        public static void Serve(HttpListener listener)
        {
            while (true)
            {
                var context = listener.GetContext();
                var envelope = new XmlDocument();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    string request = reader.ReadToEnd();
                    received += Encoding.UTF8.GetByteCount(request);
                    envelope.LoadXml(request);
                }
                served++;
                // The header reads "<service type>#<action>".
                string[] action = context.Request.Headers["SOAPACTION"].Trim('"').Split('#');
                XmlNode call = envelope.DocumentElement["Body", Soap]?.FirstChild;
                bool conforms = envelope.DocumentElement.NamespaceURI == Soap && call?.LocalName == action[1] && call.NamespaceURI == action[0];
                string xml = "<?xml version=\"1.0\"?><s:Envelope xmlns:s=\"" + Soap + "\" s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body>"
                    + (conforms
                        ? "<u:" + action[1] + "Response xmlns:u=\"" + action[0] + "\">"
                            + "<NewTotalBytesSent>" + sent + "</NewTotalBytesSent><NewTotalBytesReceived>" + received + "</NewTotalBytesReceived><NewRequests>" + served + "</NewRequests>"
                            + "</u:" + action[1] + "Response>"
                        : "<s:Fault><faultcode>s:Client</faultcode><faultstring>Invalid Action</faultstring></s:Fault>")
                    + "</s:Body></s:Envelope>";
                byte[] body = Encoding.UTF8.GetBytes(xml);
                sent += body.Length;
                context.Response.StatusCode = conforms ? 200 : 500;
                context.Response.ContentType = "text/xml; charset=\"utf-8\"";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
