// Stand-in for the home router's UPnP control service (port 49000): not the device, only what the
// programs call. It answers each POST with the SOAP action named in its header and the figures it
// has counted itself: bytes received, bytes sent and requests served so far.
using System.IO;
using System.Net;
using System.Text;

namespace Router
{
    public class Program
    {
        static long received, sent, served;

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
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    received += Encoding.UTF8.GetByteCount(reader.ReadToEnd());
                }
                served++;
                // The header reads "<service type>#<action>".
                string[] action = context.Request.Headers["SOAPACTION"].Trim('"').Split('#');
                string xml = "<?xml version=\"1.0\"?><s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body>"
                    + "<u:" + action[1] + "Response xmlns:u=\"" + action[0] + "\">"
                    + "<NewTotalBytesSent>" + sent + "</NewTotalBytesSent><NewTotalBytesReceived>" + received + "</NewTotalBytesReceived><NewRequests>" + served + "</NewRequests>"
                    + "</u:" + action[1] + "Response></s:Body></s:Envelope>";
                byte[] body = Encoding.UTF8.GetBytes(xml);
                sent += body.Length;
                context.Response.ContentType = "text/xml; charset=\"utf-8\"";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
