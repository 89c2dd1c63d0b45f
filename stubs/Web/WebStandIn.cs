// Stand-in for the two web services ElviLia calls and that cannot be reached here: dict.cn's word service
// and Bing's image search. One small server on 127.0.0.1 answers both from the data files beside it:
// data/dict.txt (word|pron|def) and data/images.txt (an image title a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class WebStandIn
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, string[]> _dictionary;
        private readonly string[] _images;

        public WebStandIn()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            _dictionary = File.ReadAllLines(Path.Combine(data, "dict.txt")).Select(e => e.Split('|'))
                .ToDictionary(e => e[0], StringComparer.OrdinalIgnoreCase);
            _images = File.ReadAllLines(Path.Combine(data, "images.txt"));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }

        public string DictUrl
        {
            get { return BaseUrl + "ws.php?utf8=true&q={0}"; }
        }

        public string BingUrl
        {
            get { return BaseUrl + "json.aspx?Sources=Image&Version=2.0&Query={0}&Image.Count={1}"; }
        }

        private void Serve()
        {
            while (true)
            {
                var context = _listener.GetContext();
                var query = context.Request.QueryString;
                string body = null;
                if (context.Request.Url.AbsolutePath == "/ws.php")
                {
                    body = Word(query["q"]);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                }
                else if (context.Request.Url.AbsolutePath == "/json.aspx")
                {
                    body = Images(query["Query"], int.Parse(query["Image.Count"]));
                    context.Response.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Word(string word)
        {
            string[] entry;
            var dict = _dictionary.TryGetValue(word, out entry)
                ? new XElement("dict", new XElement("key", entry[0]), new XElement("lang", "ec"),
                               new XElement("audio", BaseUrl + "audio/" + Uri.EscapeDataString(entry[0]) + ".mp3"),
                               new XElement("pron", entry[1]), new XElement("def", entry[2]))
                : new XElement("dict", new XElement("key", word), new XElement("lang", "ec"), new XElement("def", "Not Found"));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n" + dict;
        }

        private string Images(string query, int count)
        {
            var found = _images.Where(e => e.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            var results = found.Take(count).Select(e => new
            {
                Title = e,
                MediaUrl = BaseUrl + "images/" + Uri.EscapeDataString(e) + ".jpg",
                Thumbnail = new { Url = BaseUrl + "images/thumbnails/" + Uri.EscapeDataString(e) + ".jpg" }
            });
            return JsonSerializer.Serialize(new { SearchResponse = new { Image = new { Total = found.Count, Results = results } } });
        }
    }
}
