using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

// the tests share one database: some jobs empty and refill whole tables, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVVOTEC.Tests
{
    // Calls the started site over HTTP and reads or seeds its MariaDB.
    public static class Site
    {
        public static readonly string BaseAddress = Environment.GetEnvironmentVariable("EVVOTEC_URL") ?? "http://127.0.0.1:8080/";
        public const string ApiKeyHeader = "AppX123:YOUR_API_KEY";
        const string Db = "server=127.0.0.1;user id=root;password=;Allow User Variables=True;SslMode=None";
        static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(BaseAddress), Timeout = TimeSpan.FromSeconds(60) };

        static Site()
        {
            Client.DefaultRequestHeaders.Add("AppApiKey", ApiKeyHeader);
        }

        // the checkout the tests run from: the folder above the test assembly that holds src/Global.asax
        public static readonly string Checkout = FindCheckout();

        static string FindCheckout()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "Global.asax"))) dir = dir.Parent;
            return dir.FullName;
        }

        public static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        // a decimal the site answers as text
        public static decimal Dec(JToken t) { return decimal.Parse((string)t, System.Globalization.CultureInfo.InvariantCulture); }

        // POSTs body as JSON to the route and returns the JSON answer.
        public static JToken Post(string route, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = Client.PostAsync(route, content).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) throw new Exception(route + ": " + (int)response.StatusCode + " " + text);
            return JToken.Parse(text);
        }

        // POSTs JSON, or files (content "<prefix> <name>") as multipart form data, with extra headers ("name: value")
        public static JToken Send(string route, object json, string prefix, string[] files, params string[] headers)
        {
            using (var client = new HttpClient())
            {
                HttpContent content = new StringContent(JsonConvert.SerializeObject(json), Encoding.UTF8, "application/json");
                if (files != null)
                {
                    var form = new MultipartFormDataContent();
                    foreach (var name in files) form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(prefix + " " + name)), "file", name);
                    content = form;
                }
                var request = new HttpRequestMessage(HttpMethod.Post, BaseAddress + route) { Content = content };
                request.Headers.Add("AppApiKey", ApiKeyHeader);
                foreach (var h in headers) request.Headers.Add(h.Split(':')[0], h.Substring(h.IndexOf(':') + 2));
                return JToken.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            }
        }

        // the named fields of a row of an answer, as text
        public static string[] Fields(JToken row, params string[] names) { return names.Select(n => (string)row[n]).ToArray(); }

        public static JToken Get(string route)
        {
            var response = Client.GetAsync(route).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) throw new Exception(route + ": " + (int)response.StatusCode + " " + text);
            return JToken.Parse(text);
        }

        // Runs SQL statements (seeding, clean-up); @p0, @p1... take the values given.
        public static int Sql(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(Db))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        // The messages that the mail stand-in (stubs/mail) stored in the run folder's Maildir ($EVVOTEC_RUN, default
        // .run in the checkout) and that hold `text`, each as its raw text: headers, a blank line, the body.
        public static List<string> Mails(string text)
        {
            string run = Environment.GetEnvironmentVariable("EVVOTEC_RUN") ?? Path.Combine(Checkout, ".run");
            return Directory.GetFiles(Path.Combine(run, "mail", "new")).Select(File.ReadAllText).Where(m => m.Contains(text)).ToList();
        }

        // POSTs a bill whose second line is null, so its save fails after the bill is written: the answer must be
        // ReturnStatus 0 with the cause, and nothing of the bill may stay stored.
        public static void SaveIsUndone(string route, object firstLine)
        {
            var undone = Post(route, new object[] { firstLine, null });
            Assert.Equal((0, false), ((int)undone["ReturnStatus"], string.IsNullOrEmpty((string)undone["ReturnMessage"])));
            Assert.Equal(0L, Query("select count(*) from diet.billing_details where Bill_No=@p0", (string)undone["Bill_Id"]).Rows[0][0]);
        }

        public static DataTable Query(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(Db))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                new MySqlDataAdapter(cmd).Fill(table);
                return table;
            }
        }
    }
}
