// A stand-in for the Unsplash photo search API, serving the files of one folder as photos.
// Usage: mono Unsplash.exe PREFIX FOLDER, PREFIX like http://127.0.0.1:5000/
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Unsplash
{
    class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath;
                var query = context.Request.QueryString["query"];
                var file = Path.Combine(args[1], path.Substring(path.LastIndexOf('/') + 1));
                byte[] body = null;
                // No access key is checked, unlike Unsplash, which answers 401 without one; a
                // query matches only file names containing it, case-sensitive.
                if (path == "/search/photos/" && string.IsNullOrEmpty(query))
                    context.Response.StatusCode = 400;
                else if (path == "/search/photos/")
                {
                    // One page of the service: ten results at most.
                    var results = Directory.GetFiles(args[1]).Select(Path.GetFileName).Where(name => name.Contains(query)).Take(10)
                        .Select(name => new { id = Path.GetFileNameWithoutExtension(name), urls = new { full = args[0] + "photos/" + name } });
                    // Unsplash also sends total and total_pages here.
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { results }));
                    context.Response.ContentType = "application/json";
                }
                else if (path.StartsWith("/photos/") && File.Exists(file))
                    body = File.ReadAllBytes(file);
                else
                    context.Response.StatusCode = 404;
                if (body != null)
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
