// Stand-in for the materials service's design sync: an HTTP server with JSON on the loopback address. It keeps each
// project's known values of each category (read from a JSON file: {"7": {"Floor": ["L1"]}}) and the syncs that it is
// sent: each started for a project, the batches of design elements posted to it, and whether it is complete. The
// requests are matched by the path after "designsync/", whatever comes before it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MaterialsService
{
    /// <summary>One design sync: its project, who sent it, the design elements of its batches, and whether it is complete.</summary>
    public class Sync
    {
        public int DesignSyncId { get; set; }
        public int ProjectId { get; set; }
        public string WorkstationName { get; set; }
        public int Batches { get; set; }
        public List<JObject> Elements { get; set; } = new List<JObject>();
        public bool Completed { get; set; }
    }

    /// <summary>The service: start it on a prefix such as http://127.0.0.1:8732/, and dispose it to stop it.</summary>
    public class MaterialsServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<int, Dictionary<string, List<string>>> projects;
        private readonly string outputFile;
        private readonly List<Sync> syncs = new List<Sync>();

        public MaterialsServer(string prefix, Dictionary<int, Dictionary<string, List<string>>> projects, string outputFile = null)
        {
            this.projects = projects;
            this.outputFile = outputFile;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The syncs received, in order.</summary>
        public IReadOnlyList<Sync> Syncs
        {
            get
            {
                lock (syncs)
                {
                    return syncs.ToList();
                }
            }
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
                int status;
                object answer;
                lock (syncs)
                {
                    (status, answer) = Answer(context.Request);
                    if (outputFile != null && context.Request.HttpMethod == "POST" && status == 200)
                    {
                        File.WriteAllText(outputFile, JsonConvert.SerializeObject(syncs, Formatting.Indented));
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>The status and the JSON answer of a request.</summary>
        private (int, object) Answer(HttpListenerRequest request)
        {
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            int at = path.IndexOf("designsync", StringComparison.Ordinal);
            string[] parts = at < 0 ? new string[0] : path.Substring(at + "designsync".Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            JObject body = request.HttpMethod == "POST" ? JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()) : null;
            if (request.HttpMethod == "GET" && parts.Length == 0 && at >= 0)
            {
                return (200, syncs);
            }
            if (request.HttpMethod == "GET" && parts.Length == 1 && parts[0] == "values")
            {
                if (!int.TryParse(request.QueryString["projectId"], out int projectId) || !projects.TryGetValue(projectId, out Dictionary<string, List<string>> values))
                {
                    return (404, new { error = "unknown project" });
                }
                return (200, (request.QueryString["categories"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .ToDictionary(c => c, c => values.TryGetValue(c, out List<string> known) ? known : new List<string>()));
            }
            if (request.HttpMethod == "POST" && parts.Length == 1 && parts[0] == "start")
            {
                int projectId = body.Value<int>("projectId");
                if (!projects.ContainsKey(projectId))
                {
                    return (404, new { error = "unknown project" });
                }
                var sync = new Sync { DesignSyncId = syncs.Count + 1, ProjectId = projectId, WorkstationName = body.Value<string>("workstationName") };
                syncs.Add(sync);
                return (200, new { designSyncId = sync.DesignSyncId });
            }
            if (request.HttpMethod == "POST" && parts.Length == 2 && int.TryParse(parts[0], out int id))
            {
                Sync sync = syncs.FirstOrDefault(s => s.DesignSyncId == id);
                if (sync == null || sync.Completed || body.Value<int>("projectId") != sync.ProjectId)
                {
                    return (404, new { error = "no open sync of that project" });
                }
                if (parts[1] == "elements")
                {
                    sync.Batches++;
                    sync.Elements.AddRange(((JArray)body["elements"] ?? new JArray()).Cast<JObject>());
                    return (200, new { received = sync.Elements.Count });
                }
                if (parts[1] == "complete")
                {
                    sync.Completed = true;
                    return (200, new { completed = true });
                }
            }
            return (404, new { error = "no such request" });
        }
    }

    internal static class Program
    {
        /// <summary>MaterialsService [--prefix http://127.0.0.1:8732/] [--data projects.json] [--out syncs.json]: serves until Enter.</summary>
        private static void Main(string[] args)
        {
            string Option(string name, string fallback) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault() ?? fallback;
            string data = Option("--data", null);
            var projects = data == null ? new Dictionary<int, Dictionary<string, List<string>>>()
                : JsonConvert.DeserializeObject<Dictionary<int, Dictionary<string, List<string>>>>(File.ReadAllText(data));
            using (new MaterialsServer(Option("--prefix", "http://127.0.0.1:8732/"), projects, Option("--out", "syncs.json")))
            {
                Console.WriteLine("Materials service stand-in: serving; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
