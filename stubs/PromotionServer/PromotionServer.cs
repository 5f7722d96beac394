// Stand-in for the studio's cross-promotion server: a small HTTP server on this machine that
// answers from data.json beside it (one project with its ads settings, apps in two categories),
// serves blank placeholder PNGs whose size is in their file name, and keeps the analytics logs sent
// to it. Start: PromotionServer PORT [DATA_FILE].
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public class PromotionServer : IDisposable
{
    readonly HttpListener m_pListener = new HttpListener();
    readonly JsonObject m_pData;

    /// <summary>Each analytics log received: projectid, category, message, app_id, platform_id.</summary>
    public readonly List<Dictionary<string, string>> Logs = new List<Dictionary<string, string>>();
    /// <summary>The path of each request received.</summary>
    public readonly List<string> Requests = new List<string>();
    public int Port { get; }

    public PromotionServer(int port, string dataFile = null)
    {
        Port = port;
        m_pData = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
        m_pListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_pListener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        using (PromotionServer server = new PromotionServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null))
        {
            Console.WriteLine("Promotion server stand-in on http://127.0.0.1:" + server.Port + "/api/");
            Task.Delay(-1).Wait();
        }
    }

    public void Dispose() { m_pListener.Close(); }

    async Task Serve()
    {
        while (m_pListener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await m_pListener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(ctx);
            }
            catch (Exception e)
            {
                Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        lock (Requests) Requests.Add(path);
        var query = ctx.Request.QueryString;
        string sBase = "http://" + ctx.Request.Url.Authority + "/";
        JsonObject project = m_pData["project"].AsObject();

        if (path.EndsWith("/project/get"))
        {
            object answer;
            if (query["id"] != (string)project["id"] || query["apikey"] != (string)project["apikey"])
            {
                answer = new { code = 401, msg = "Invalid project id or api key" };
            }
            else
            {
                JsonObject ads = new JsonObject();
                foreach (var sdk in project["ads"].AsObject()) ads[sdk.Key] = new JsonObject { ["android"] = sdk.Value.DeepClone() };
                answer = new
                {
                    code = 200,
                    data = new
                    {
                        name = (string)project["name"], description = (string)project["description"],
                        useBanner = (string)project["useBanner"], useIcons = (string)project["useIcons"],
                        useInterstitial = (string)project["useInterstitial"], useListApp = (string)project["useListApp"],
                        useReward = (string)project["useReward"], adsData = ads.ToJsonString()
                    }
                };
            }
            SendJson(ctx, answer);
        }
        else if (path.EndsWith("/get_app"))
        {
            IEnumerable<JsonNode> apps = m_pData["apps"].AsArray();
            if (query["app_ids"] != null)
            {
                HashSet<string> ids = new HashSet<string>(query["app_ids"].Split(',', StringSplitOptions.TrimEntries));
                apps = apps.Where(a => ids.Contains(a["id"].ToString()));
            }
            else if (query["cat_id"] != null && query["cat_id"] != "0")
            {
                apps = apps.Where(a => a["cat_id"].ToString() == query["cat_id"]);
            }
            SendJson(ctx, apps.Select(a => new
            {
                id = (long)a["id"], cat_id = (long)a["cat_id"], title = (string)a["title"], description = (string)a["description"],
                icon = Link(sBase, a["icon"]), img_feature = Link(sBase, a["img_feature"]),
                img_interstitial_portrait = Link(sBase, a["img_interstitial_portrait"]),
                img_interstitial_landscape = Link(sBase, a["img_interstitial_landscape"]),
                play_store_link = "https://play.google.com/store/apps/details?id=" + a["package"],
                apple_store_link = "",
                wp_store_link = ""
            }).ToList());
        }
        else if (path.EndsWith("/analytics/send_log") && ctx.Request.HttpMethod == "POST")
        {
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            Dictionary<string, string> log = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Split('=', 2))
                .ToDictionary(f => WebUtility.UrlDecode(f[0]), f => f.Length > 1 ? WebUtility.UrlDecode(f[1]) : "");
            lock (Logs) Logs.Add(log);
            Console.WriteLine("[promotion server] log: " + string.Join(", ", log.Select(p => p.Key + "=" + p.Value)));
            SendJson(ctx, new { code = 200 });
        }
        else if (Regex.Match(path, @"/images/[\w.-]*-(\d+)x(\d+)\.png$") is Match m && m.Success)
        {
            Send(ctx, 200, "image/png", BlankPng(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
        }
        else
        {
            Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
    }

    static string Link(string sBase, JsonNode file)
    {
        string s = (string)file;
        return string.IsNullOrEmpty(s) ? "" : sBase + "images/" + s;
    }

    void SendJson(HttpListenerContext ctx, object answer)
    {
        Send(ctx, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(answer));
    }

    static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    /// <summary>A blank white PNG of that size (8-bit grey, one zlib stream of empty rows).</summary>
    public static byte[] BlankPng(int width, int height)
    {
        MemoryStream raw = new MemoryStream();
        using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
        {
            byte[] row = new byte[width + 1];
            Array.Fill(row, (byte)255);
            row[0] = 0;
            for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
        }
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        byte[] ihdr = new byte[13];
        WriteInt(ihdr, 0, width);
        WriteInt(ihdr, 4, height);
        ihdr[8] = 8;
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteInt(byte[] b, int i, int v)
    {
        b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
    }

    static void Chunk(MemoryStream png, string type, byte[] data)
    {
        byte[] head = new byte[8];
        WriteInt(head, 0, data.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(head, 4);
        png.Write(head);
        png.Write(data);
        byte[] crcData = head.Skip(4).Concat(data).ToArray();
        byte[] crc = new byte[4];
        WriteInt(crc, 0, (int)Crc32(crcData));
        png.Write(crc);
    }

    static uint Crc32(byte[] data)
    {
        uint c = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}
