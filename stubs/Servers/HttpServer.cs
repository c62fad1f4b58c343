// Stand-in for the game's HTTP servers (version and patch server, blog/social server, file server):
// one small listener on 127.0.0.1 serving what a folder holds; it makes up nothing.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Servers
{
    public class HttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;
        public readonly int Port;

        /// <summary>Serves the files under root at http://127.0.0.1:port/ (path?query first, then path); a missing file answers 404.</summary>
        public HttpServer(string root, int port)
        {
            _root = Path.GetFullPath(root);
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string Url { get { return "http://127.0.0.1:" + Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "http-stand-in" }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                try { Answer(ctx); } catch (Exception e) { Console.WriteLine("[http] " + e.Message); }
                finally { ctx.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string local = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
            string path = Path.GetFullPath(Path.Combine(_root, local));
            long uploaded = 0;
            if (ctx.Request.HasEntityBody)
            {
                using (var sink = new MemoryStream()) { ctx.Request.InputStream.CopyTo(sink); uploaded = sink.Length; }
            }
            // A file named after the path and its query answers that query alone, when it is there.
            string query = Uri.UnescapeDataString(ctx.Request.Url.Query);
            if (query.Length > 0 && File.Exists(path + query)) path += query;
            bool found = path.StartsWith(_root) && File.Exists(path);
            Console.WriteLine("[http] " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery
                + (uploaded > 0 ? " (" + uploaded + " bytes sent)" : "") + (found ? "" : " -> 404"));
            if (!found)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            byte[] body = File.ReadAllBytes(path);
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            // Close alone stops it too; a Stop before it would make Close take the port up again to let it go.
            _listener.Close();
        }
    }
}
