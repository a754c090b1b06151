/*
 * Stands in for the remote service by running an HTTP listener on a free local port and making it
 * the process-wide default proxy, so every WebRequest reaches it whatever the URL. A background
 * thread records the path and body of each request and answers with the current Status and Reply.
 * Dispose closes the listener, which ends that thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Wotsupdc.Tests {
    /// <summary>
    /// The service, on this machine: every web request goes to it as a proxy. Records the path and
    /// body of each request and answers with Status and Reply.
    /// </summary>
    class TestServer : IDisposable {
        public readonly List<String> Paths = new List<String>();
        public readonly List<String> Bodies = new List<String>();
        /// <summary>
        /// Status and Reply are read for each request, so a test can change them between calls, as
        /// the 500-then-200 submission test does.
        /// </summary>
        public int Status = 200;
        public String Reply = "";
        private HttpListener listener = new HttpListener();

        public TestServer() {
            // Asking for port 0 makes the system pick a free port, which the listener then reuses
            // after the probe stops.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The "+" prefix accepts any host, which fits proxied requests that carry the original
            // target URL.
            listener.Prefixes.Add("http://+:" + port + "/");
            listener.Start();
            // DefaultWebProxy applies to every later WebRequest in the process that does not set
            // its own proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve() {
            while (true) {
                HttpListenerContext context;
                try {
                    // GetContext throws once Dispose closes the listener, and returning here ends
                    // the thread.
                    context = listener.GetContext();
                } catch (Exception) {
                    return;
                }
                // One lock guards both lists, so each path stays paired with its body.
                lock (Bodies) {
                    // AbsolutePath drops the host, leaving the endpoint path that the tests check
                    // with EndsWith.
                    Paths.Add(context.Request.Url.AbsolutePath);
                    Bodies.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                }
                var reply = Encoding.UTF8.GetBytes(Reply);
                context.Response.StatusCode = Status;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        public void Dispose() {
            listener.Close();
        }
    }
}
