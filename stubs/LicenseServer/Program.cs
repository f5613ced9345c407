// Stand-in for the licence server (https://license.example and https://license-backup.example,
// /api/addin/license/verify and /activate) that LicenseManager.VerifyOnline posts to.
// It listens on 127.0.0.1 only and refuses every request: "valid":false, no token, no trial, no key.
// Start: mono LicenseServer.exe [port]   (default 18080)
using System;
using System.Net;
using System.Text;

namespace LicenseServer
{
    internal static class Program
    {
        // The fields LicenseManager reads with its regexes ("valid":true, "status", "expire_date", "message").
        private const string REFUSAL =
            "{\"valid\":false,\"status\":\"pending\",\"expire_date\":\"--\",\"message\":\"Máy chủ từ chối: thiết bị chưa được kích hoạt bản quyền.\"}";

        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("License server stand-in on http://127.0.0.1:" + port + "/ (refuses every request)");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> refused");
                    byte[] body = Encoding.UTF8.GetBytes(REFUSAL);
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception ex)
                {
                    // Mono's listener may already have answered (e.g. 411 for a POST without length).
                    Console.WriteLine("  " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }
    }
}
