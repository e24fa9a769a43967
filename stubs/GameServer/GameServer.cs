// Stand-in for the game's servers: one small HTTP server on 127.0.0.1 that keeps its state in memory
// and computes every answer from the request and that state. Paths:
//   /center/<cooperator>            the center server: where the session, order and receipt-check servers are
//   /session?channel_id=&mac=       a new session
//   /order?session_id=&server_id=   a new order id, for a live session
//   /pay?session_id=&server_id=&receipt_data=&order_id=&product_id=&receipt_idx=
//                                   the receipt check: ret 1 once for an order it issued and the product the
//                                   receipt was for; 2 a receipt already used, 3 an order it never issued,
//                                   4 a receipt for another order or product
//   /iapconf/<version>/<cooperator> the products on sale for the cooperator
//   /version/<version>/<cooperator> the version check: ret 4 in maintenance; 1 for a version older than the latest
//                                   (update_level 1 when older than the oldest still allowed, else 0); 2 with a
//                                   notice; 3 when all is well. Started with latest=, oldest=, notice=, maintenance
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class GameServer
{
    /// <summary>The products on sale: the limited gift bag first, then the gem packs, then ad removal last.</summary>
    public static readonly string[] Products = { "gift_bag", "gems_60", "gems_330", "gems_700", "gems_1500", "gems_4000", "gems_8500", "gems_17000", "remove_ads" };
    static readonly int[] Gems = { 0, 60, 330, 700, 1500, 4000, 8500, 17000, 0 };

    readonly HttpListener listener = new HttpListener();
    readonly string root;
    readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
    readonly HashSet<string> orders = new HashSet<string>();
    readonly HashSet<string> paidOrders = new HashSet<string>();
    int next;

    /// <summary>The version check's state: the newest version, the oldest one still allowed, a notice, maintenance.</summary>
    public string LatestVersion = "1.0.0", OldestVersion = "1.0.0", Notice;
    public bool Maintenance;

    public GameServer(int port)
    {
        root = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(root);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Close(); }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (Exception) { return; }
            int status = 200;
            string body;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                NameValueCollection q = HttpUtility.ParseQueryString(context.Request.Url.Query);
                lock (this) body = Answer(path, q);
                if (body == null) { status = 404; body = "{\"error\":\"not found\"}"; }
            }
            catch (Exception e) { status = 400; body = JsonSerializer.Serialize(new { error = e.Message }); }
            Console.WriteLine("[GameServer] " + context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status + " " + body);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(string[] path, NameValueCollection q)
    {
        switch (path[0])
        {
            case "center":
                return Json(new { get_session_url = root + "session", get_order_id_url = root + "order", get_pay_call_url = root + "pay" });
            case "session":
                string session = "s" + (++next);
                sessions[session] = Require(q, "mac");
                return Json(new { session_id = session, server_id = "1" });
            case "order":
                if (!sessions.ContainsKey(Require(q, "session_id"))) throw new Exception("no such session");
                string order = "o" + (++next);
                orders.Add(order);
                return Json(new { order_id = order });
            case "pay":
                return Json(new { ret = CheckReceipt(q), receipt_idx = Require(q, "receipt_idx"), product_id = Require(q, "product_id") });
            case "iapconf":
                if (path.Length < 3) return null;
                if (path[2] == "5") return Json(new { google = new { product_id = Products, gold = Gems } });
                return Json(new { product_id = Products, values = Gems });
            case "version":
                return path.Length < 3 ? null : Json(CheckVersion(new Version(path[1]), path[2]));
        }
        return null;
    }

    object CheckVersion(Version version, string cooperator)
    {
        string url = root + "download/" + cooperator;
        if (Maintenance) return new { url, title = "Maintenance", desc = "The server is down for maintenance.", ret = 4, update_level = 0 };
        if (version < new Version(LatestVersion))
            return new { url, title = "New version", desc = "Version " + LatestVersion + " is out.", ret = 1, update_level = version < new Version(OldestVersion) ? 1 : 0 };
        if (Notice != null) return new { url, title = "Notice", desc = Notice, ret = 2, update_level = 0 };
        return new { url, title = "", desc = "", ret = 3, update_level = 0 };
    }

    int CheckReceipt(NameValueCollection q)
    {
        if (!sessions.ContainsKey(Require(q, "session_id"))) throw new Exception("no such session");
        string order = Require(q, "order_id");
        if (!orders.Contains(order)) return 3;
        using (JsonDocument receipt = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Require(q, "receipt_data")))))
        {
            JsonElement r = receipt.RootElement;
            if (r.GetProperty("developerPayload").GetString() != order || r.GetProperty("productId").GetString() != Require(q, "product_id")) return 4;
        }
        return paidOrders.Add(order) ? 1 : 2;
    }

    static string Require(NameValueCollection q, string key)
    {
        return q[key] ?? throw new Exception("missing " + key);
    }

    static string Json(object o) { return JsonSerializer.Serialize(o); }

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8710;
        var server = new GameServer(port);
        foreach (string arg in args.Skip(1))
        {
            string[] kv = arg.Split('=', 2);
            if (kv[0] == "latest") server.LatestVersion = kv[1];
            else if (kv[0] == "oldest") server.OldestVersion = kv[1];
            else if (kv[0] == "notice") server.Notice = kv[1];
            else if (kv[0] == "maintenance") server.Maintenance = true;
        }
        server.Start();
        Console.WriteLine("[GameServer] listening on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }
}
