using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace AspxOS.Tests
{
    /// <summary>One visitor of the started site (own cookies), at ASPXOS_URL.</summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("ASPXOS_URL") ?? "http://127.0.0.1:8190/";
        /// <summary>The site root the test run started (web/ copy with its own database).</summary>
        public static readonly string Root = Environment.GetEnvironmentVariable("ASPXOS_ROOT") ?? "";
        public readonly CookieContainer Cookies = new CookieContainer();
        readonly HttpClient http;

        public Site()
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = true }) { BaseAddress = new Uri(Url) };
        }

        public string Get(string path) { return Read(http.GetAsync(path).Result); }

        public string Post(string path, params string[] nameValues)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < nameValues.Length; i += 2) form.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            return Read(http.PostAsync(path, new FormUrlEncodedContent(form)).Result);
        }

        public string PostFile(string path, string field, string fileName, byte[] data, params string[] nameValues)
        {
            var form = new MultipartFormDataContent();
            for (int i = 0; i + 1 < nameValues.Length; i += 2) form.Add(new StringContent(nameValues[i + 1]), nameValues[i]);
            form.Add(new ByteArrayContent(data), field, fileName);
            return Read(http.PostAsync(path, form).Result);
        }

        static string Read(HttpResponseMessage r)
        {
            string body = Encoding.UTF8.GetString(r.Content.ReadAsByteArrayAsync().Result);
            if ((int)r.StatusCode >= 500) throw new Exception("HTTP " + (int)r.StatusCode + "\n" + body);
            return body;
        }

        /// <summary>Runs SQL with sqlite3 on an Access file (the Jet stand-in's format) in the started site's Data/.</summary>
        public static string Db(string sql, string file = "#AspxOS.MDB")
        {
            var p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + Path.Combine(Root, "Data", file) + "\"")
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
            var w = new StreamWriter(p.StandardInput.BaseStream, new UTF8Encoding(false));
            w.Write(sql); w.Close();
            string o = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return o.Trim();
        }

        /// <summary>A new visitor registers a member (U2, into the hidden frame); registration logs it in.</summary>
        public static Site Register(string name, string pwd = "pass1234", string email = null)
        {
            var s = new Site();
            Xunit.Assert.Contains("恭喜你！注册成功！", s.Post("AspxOS_User.aspx?A=D1_1_2", "LoginName", name, "LoginPwd", pwd, "LoginPwd2", pwd,
                "EMail", email ?? name + "@example.com", "CName", "", "Sex", "1"));
            return s;
        }

        /// <summary>A name no other test uses (member names are at most 20 characters).</summary>
        public static string NewName(string prefix) { return prefix + DateTime.Now.Ticks.ToString().Substring(8); }
    }
}
