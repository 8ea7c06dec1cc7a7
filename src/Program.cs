/*
 * Picks a random photo from a configured search API and saves it to disk. Main creates Services
 * and calls GetWallpaper, which reads the Category, Api and Path app settings and builds the
 * search URL. It requests the JSON synchronously and deserializes it into Response, Arr_Res and
 * Arr_Urls. It then chooses one result at random and downloads that result's full-size image into
 * the Path folder, creating the folder first if it is missing.
 */
using System;
using System.Linq;
using System.Web.Configuration;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.IO;
using System.Net;

namespace Wallpaper_Maker
{
    class Program
    {
        static void Main(string[] args)
        {
            
             Services services = new Services();
             services.GetWallpaper();
        }

    }

    public class Services
    {
        HttpClient client;
        public void GetWallpaper()
        {
            var getResponse = new Response();

            // Every failure, including a missing setting, bad response or failed download, is
            // written to the error output and the program exits with code 1.
            try
            {
                string query = WebConfigurationManager.AppSettings["Category"];
                // Api is joined by plain string concatenation, so it needs a trailing slash: an
                // Api of x/ gives x/search/photos/?...
                string Location = WebConfigurationManager.AppSettings["Api"] + "search/photos/?client_id=YOUR_UNSPLASH_ACCESS_KEY&query="+ query;

                client = new HttpClient();
                // Ten minutes: the arguments are hours, minutes and seconds.
                client.Timeout = new TimeSpan(0,10, 0);
                client.BaseAddress = new Uri(Location);
                System.Net.Http.Headers.MediaTypeWithQualityHeaderValue contentType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json");
                client.DefaultRequestHeaders.Accept.Add(contentType);
                // The empty relative URI resolves to BaseAddress itself, so the whole search URL
                // is requested, and Result blocks until it answers.
                HttpResponseMessage response = client.GetAsync("").Result;
                // A non-2xx status throws here and jumps to the catch.
                response.EnsureSuccessStatusCode();
                string responseData = response.Content.ReadAsStringAsync().Result;

                // A body without a results field leaves results null, and the Count call below
                // then throws.
                getResponse = JsonConvert.DeserializeObject<Response>(responseData);

                var count = getResponse.results.Count();

                // Next's upper bound is exclusive, so with 10 results index falls in 0..9; an empty
                // list makes it 0 and the indexing below throws.
                var index = new Random().Next(0,getResponse.results.Count());

                var url = getResponse.results[index].urls.full;

                var id = getResponse.results[index].id;

                // A null Path makes Directory.Exists return false and CreateDirectory throw.
                var path = WebConfigurationManager.AppSettings["Path"];

                if(!Directory.Exists(path))
                 Directory.CreateDirectory(path);

                using (WebClient Client = new WebClient())
                {
                    // The file gets a .png name whatever format the server sends.
                    Client.DownloadFile(url, Path.Combine(path, "Wallpaper_"+query+"_"+id+".png"));
                }
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps the AggregateException that Result throws, so the inner
                // cause is printed.
                Console.Error.WriteLine(ex.GetBaseException().Message);
                Environment.ExitCode = 1;
            }
        }
    }


    public class Response
    {
        public string total { get; set; }
        public string total_pages { get; set; }
        public List<Arr_Res> results { get; set; }
    }

    public class Arr_Res
    {
        public string id { get; set; }
        public string description { get; set; }
        public string width { get; set; }
        public string height { get; set; }

        public Arr_Urls urls { get; set; }
    }

    public class Arr_Urls
    {
        public string raw { get; set; }
        public string full { get; set; }
        public string regular { get; set; }
        public string small { get; set; }
    }




}
