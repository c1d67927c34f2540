// Host runner for the example site: it stands in for the web server (Debian 12's xsp4 cannot start here).
// It creates the ASP.NET host for the example folder with System.Web's own hosting API, runs each URL
// given on its command line through HttpRuntime.ProcessRequest, and prints each response's status line,
// headers and body.
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // The first GetDirectoryName gives the folder holding the assembly, and the second
            // gives its parent, which becomes the physical root of the site.
            string site = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
            // The host lives in a separate application domain, so the returned object is a proxy;
            // Host derives from MarshalByRefObject so that calls can cross that boundary.
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            foreach (string url in args)
            {
                Console.WriteLine(host.Process(url));
            }
        }
    }

    public class Host : MarshalByRefObject
    {
        public string Process(string url)
        {
            // Splits at the first '?' only, so "/Home/Index?a=b?c" gives page "Home/Index" and
            // query "a=b?c"; a URL without '?' gives one part and an empty query.
            string[] parts = url.TrimStart('/').Split(new[] { '?' }, 2);
            StringWriter writer = new StringWriter();
            Request request = new Request(parts[0], parts.Length == 2 ? parts[1] : "", writer);
            HttpRuntime.ProcessRequest(request);
            // ProcessRequest can return before the response is finished, so this waits until
            // EndOfRequest sets Done before the writer is read.
            request.Done.WaitOne();
            return writer.ToString();
        }
    }

    public class Request : SimpleWorkerRequest
    {
        private readonly TextWriter output;
        private readonly string page;
        /// <summary>
        /// Makes sure the blank line that separates the headers from the body is written once, just
        /// before the first chunk of the body.
        /// </summary>
        private bool bodyStarted;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string page, string query, TextWriter output) : base(page, query, output)
        {
            this.page = page;
            this.output = output;
        }

        public override string GetFilePath()
        {
            // Puts back the leading slash that Process trimmed, which makes the path absolute from
            // the application root.
            return "/" + page;
        }

        public override string GetPathInfo()
        {
            return "";
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            output.WriteLine("HTTP/1.1 {0} {1}", statusCode, statusDescription);
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            output.WriteLine("{0}: {1}", GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            output.WriteLine("{0}: {1}", name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            if (!bodyStarted)
            {
                output.WriteLine();
                bodyStarted = true;
            }
            base.SendResponseFromMemory(data, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                // A negative length means read to the end of the file: a 100-byte file at offset
                // 10 gives a 90-byte buffer, and only the bytes actually read are passed on.
                byte[] data = new byte[length < 0 ? file.Length - offset : length];
                file.Seek(offset, SeekOrigin.Begin);
                SendResponseFromMemory(data, file.Read(data, 0, data.Length));
            }
        }

        public override void EndOfRequest()
        {
            // Releases the wait in Host.Process.
            Done.Set();
        }
    }
}
