// Stand-in for a web server (Debian's xsp4 does not start on this Mono): serves the web root
// (src/, the folder above this program's bin/) on 127.0.0.1 by handing each request to ASP.NET.
// Usage: mono src/bin/WebServer.exe [port]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Welririx.WebServer
{
    /// <summary>Lives in the ASP.NET application's domain and runs one request at a time.</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        /// <summary>headers: name, value pairs. Gives the response body, its status and headers.</summary>
        public byte[] Process(string verb, string path, string query, string[] headers, byte[] body,
            out int status, out string[] responseHeaders)
        {
            var request = new Request(verb, path, query, headers, body);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            status = request.Status;
            responseHeaders = request.ResponseHeaders.ToArray();
            return request.Output.ToArray();
        }

        public static Host Create(string webRoot) =>
            (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Path.GetFullPath(webRoot));
    }

    class Request : SimpleWorkerRequest
    {
        readonly string verb, path, query;
        readonly string[] headers;
        readonly byte[] body;
        public int Status = 200;
        public readonly List<string> ResponseHeaders = new List<string>();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string verb, string path, string query, string[] headers, byte[] body)
            : base(path.TrimStart('/'), query, null)
        {
            this.verb = verb; this.path = path; this.query = query; this.headers = headers; this.body = body;
        }

        public override string GetHttpVerbName() => verb;
        public override string GetUriPath() => path;
        public override string GetRawUrl() => string.IsNullOrEmpty(query) ? path : path + "?" + query;
        public override string GetFilePath() => path;
        public override string GetPathInfo() => "";
        public override string GetFilePathTranslated() =>
            Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        public override string GetRemoteAddress() => "127.0.0.1";
        public override string GetLocalAddress() => "127.0.0.1";
        public override byte[] GetPreloadedEntityBody() => body;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));
        public override string GetUnknownRequestHeader(string name) => Header(name);

        string Header(string name)
        {
            // Headers arrive as flat name, value pairs. Names match without regard to case and the
            // first match wins. An unpaired last name is skipped, and a header that was not sent
            // gives null.
            for (int i = 0; i + 1 < headers.Length; i += 2)
                if (string.Equals(headers[i], name, StringComparison.OrdinalIgnoreCase)) return headers[i + 1];
            return null;
        }

        public override void SendStatus(int statusCode, string statusDescription) => Status = statusCode;
        public override void SendKnownResponseHeader(int index, string value) => SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        public override void SendUnknownResponseHeader(string name, string value) { ResponseHeaders.Add(name); ResponseHeaders.Add(value); }
        public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);
        public override void EndOfRequest() => Done.Set();
    }

    static class Program
    {
        static void Main(string[] args)
        {
            // The port comes from the first argument and is 8080 when there is none. Text that is
            // not a number stops the program with a FormatException.
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location)));
            Host host = Host.Create(root);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + root + " on http://127.0.0.1:" + port + "/Default.aspx");
            // Requests are handled one after another on this thread, so a slow page delays every
            // later request.
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                try
                {
                    var headers = new List<string>();
                    foreach (string name in c.Request.Headers) { headers.Add(name); headers.Add(c.Request.Headers[name]); }
                    var body = new MemoryStream();
                    c.Request.InputStream.CopyTo(body);
                    int status;
                    string[] responseHeaders;
                    byte[] output = host.Process(c.Request.HttpMethod, c.Request.Url.AbsolutePath, c.Request.Url.Query.TrimStart('?'),
                        headers.ToArray(), body.ToArray(), out status, out responseHeaders);
                    c.Response.StatusCode = status;
                    for (int i = 0; i + 1 < responseHeaders.Length; i += 2)
                        if (responseHeaders[i] != "Content-Length") c.Response.Headers.Add(responseHeaders[i], responseHeaders[i + 1]);
                    c.Response.OutputStream.Write(output, 0, output.Length);
                }
                catch (Exception e) { Console.WriteLine(e); c.Response.StatusCode = 500; }
                c.Response.Close();
            }
        }
    }
}
