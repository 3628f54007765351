// Stand-in for the product's backend servers, which can't be had here: a plain HTTP server on 127.0.0.1.
// It answers operation X (the last segment of the path) with the file X.json of its data folder, and with
// {"ResultSuccess":true,"ResultMessages":[]} where there is none. It prints each operation with the body it got.
// A variant file X@Name=Value.json answers X instead where the body holds "Name":Value (or "Name":"Value").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CalbeNex.Server
{
    public sealed class StandInServer : IDisposable
    {
        public const string NoFileAnswer = "{\"ResultSuccess\":true,\"ResultMessages\":[]}";
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder;
        private readonly List<(string Operation, string Body)> received = new List<(string, string)>();

        public StandInServer(string dataFolder, int port)
        {
            this.dataFolder = dataFolder;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        /// <summary>Operations received so far, in order, with the body of each.</summary>
        public IReadOnlyList<(string Operation, string Body)> Received
        {
            get { lock (received) { return received.ToArray(); } }
        }

        public Action<string> Log { get; set; } = Console.WriteLine;

        public StandInServer Start()
        {
            listener.Start();
            Task.Run(Loop);
            return this;
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string operation = context.Request.Url.Segments[^1].Trim('/');
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            lock (received) { received.Add((operation, body)); }
            Log?.Invoke($"{operation} {body}");
            string file = Path.Combine(dataFolder, operation + ".json");
            foreach (var variant in Directory.GetFiles(dataFolder, operation + "@*=*.json"))
            {
                string[] pair = Path.GetFileNameWithoutExtension(variant).Substring(operation.Length + 1).Split('=', 2);
                if (Regex.IsMatch(body, "\"" + Regex.Escape(pair[0]) + "\":\"?" + Regex.Escape(pair[1]) + "\"?[,}]")) { file = variant; break; }
            }
            byte[] answer = Encoding.UTF8.GetBytes(File.Exists(file) ? File.ReadAllText(file) : NoFileAnswer);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }
    }
}
