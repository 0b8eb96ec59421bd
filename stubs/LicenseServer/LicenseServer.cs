// Stand-in for the licence server: an HTTP server on the loopback address that answers every request for a licence
// with 403 and {"valid": false}. It confirms no licence, whatever is asked.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    /// <summary>The server: start it on a prefix such as http://127.0.0.1:8731/, and dispose it to stop it.</summary>
    public class RefusingLicenseServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>How many requests it has refused.</summary>
        public int Refused { get; private set; }

        public RefusingLicenseServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Refused++;
                byte[] body = Encoding.UTF8.GetBytes("{\"valid\": false}");
                context.Response.StatusCode = 403;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }

    internal static class Program
    {
        /// <summary>LicenseServer [--prefix http://127.0.0.1:8731/]: refuses until Enter.</summary>
        private static void Main(string[] args)
        {
            using (new RefusingLicenseServer(args.SkipWhile(a => a != "--prefix").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:8731/"))
            {
                Console.WriteLine("Licence server stand-in: refusing every licence; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
