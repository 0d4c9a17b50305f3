/*
 * Stand-in for the game's highscore server, for local runs and tests.
 * The real server can't be had; this one answers HighscoreManager (LORDELOR/src/managers/player/HighscoreManager.cs)
 * the way it expects.
 *
 * Usage: dotnet run --project stubs/HighscoreServer -- [port] [file]   (defaults: 8080, highscores.txt)
 * Listens on 127.0.0.1 only and takes a POST on any path. The body is "data=<masked data>&hash=<md5>",
 * sent as-is: HighscoreManager does not URL-encode, its mask() removes % and + instead, so decoding changes
 * nothing for the game's own posts. hash = lowercase hex MD5 of the ASCII bytes of (data + salt)
 * (HighscoreManager.cs:31-33 and 77-87). A good entry is appended to the file as one line (line breaks in
 * the data become spaces) and answered 200 "OK". A wrong or missing hash gets 403; the game counts an
 * upload as successful exactly when GetResponse() throws no WebException, i.e. on any 2xx (HighscoreManager.cs:62-71).
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

class Program
{
    // Must match the literal in HighscoreManager.sendHighscore (HighscoreManager.cs:32).
    const string Salt = "HIGHSCORE_SALT_PLACEHOLDER";

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string file = args.Length > 1 ? args[1] : "highscores.txt";

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Highscore stand-in listening on http://127.0.0.1:" + port + "/, writing to " + Path.GetFullPath(file));

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status;
            string answer;
            try
            {
                status = Handle(context.Request, file, out answer);
            }
            catch (Exception e)
            {
                status = 500;
                answer = "error: " + e.Message;
            }
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + status + " " + answer);

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static int Handle(HttpListenerRequest request, string file, out string answer)
    {
        if (request.HttpMethod != "POST")
        {
            answer = "POST data=...&hash=... here";
            return 405;
        }

        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }

        // The data is not encoded and may itself hold '&' or '=' (skill names, descriptions),
        // so it runs from "data=" up to the last "&hash=".
        int hashAt = body.LastIndexOf("&hash=", StringComparison.Ordinal);
        if (!body.StartsWith("data=", StringComparison.Ordinal) || hashAt < 0)
        {
            answer = "missing data or hash";
            return 403;
        }
        string data = WebUtility.UrlDecode(body.Substring(5, hashAt - 5));
        string hash = WebUtility.UrlDecode(body.Substring(hashAt + 6)).Trim();

        if (hash != Hash(data + Salt))
        {
            answer = "wrong hash";
            return 403;
        }

        File.AppendAllText(file, data.Replace("\r", " ").Replace("\n", " ") + Environment.NewLine);
        answer = "OK";
        return 200;
    }

    // As HighscoreManager.hashString: MD5 over Encoding.ASCII bytes (non-ASCII becomes '?'), lowercase hex.
    static string Hash(string value)
    {
        byte[] digest = MD5.HashData(Encoding.ASCII.GetBytes(value));
        return Convert.ToHexStringLower(digest);
    }
}
