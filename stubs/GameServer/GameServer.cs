// Stand-in for the game's servers: one small HTTP server on 127.0.0.1 that keeps its state in memory
// and computes every answer from the request and that state. Paths:
//   /center/<cooperator>            the center server: where the session, order and receipt-check servers are
//   /session?channel_id=&mac=       a new session
//   /order?session_id=&server_id=   a new order id, for a live session
//   /pay?session_id=&server_id=&receipt_data=&order_id=&product_id=&receipt_idx=
//                                   the receipt check. It answers unpaid: the store took no payment, so every
//                                   receipt is refused with 4, unless a test's own call (PayForTests, visible
//                                   to the tests only) makes it pay. Then ret 1 once for an order it issued and
//                                   a receipt for that product; 2 a receipt or order already paid, 3 an order
//                                   it never issued, 4 a receipt for another product
//   /iapconf/<version>/<cooperator> the products on sale for the cooperator
// The friend calls (POST fields come as a form body):
//   /user/register      udid, nickname: a player joins (a nickname belongs to one udid)
//   /friend/invite      inviter_udid, nickname: an invitation to the player of that nickname
//   /friend/invitations?udid=   every invitation to that player, result 0 while it waits, 1 accepted, -1 refused
//   /friend/dispose     id, udid, result: the invitee answers a waiting invitation; 1 makes both friends
//   /friend/list?udid=  the player's friends with their nickname, cards and gems
//   /card/save          udid, cards: the player's cards
//   /user/search?gem=   the players who hold that gem
//   /user/gems          uuid, gem1..gem5: sets the player's gems
//   /version/<version>/<cooperator> the version check: ret 4 in maintenance; 1 for a version older than the latest
//                                   (update_level 1 when older than the oldest still allowed, else 0); 2 with a
//                                   notice; 3 when all is well. Started with latest=, oldest=, notice=, maintenance
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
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
    readonly HashSet<string> paidReceipts = new HashSet<string>();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly List<Invitation> invitations = new List<Invitation>();
    readonly List<Friendship> friendships = new List<Friendship>();
    int next;

    class Account { public string nickname; public string cards; public int[] gems = new int[5]; }
    class Invitation { public int id; public string inviter_udid, invitee_udid, inviter_nickname, invitee_nickname; public int result; }
    class Friendship { public int fid; public string udid, friend_udid, connected_time; }
    /// <summary>The version check's state: the newest version, the oldest one still allowed, a notice, maintenance.</summary>
    public string LatestVersion = "1.0.0", OldestVersion = "1.0.0", Notice;
    public bool Maintenance;
    bool paying;

    /// <summary>Only the tests may make the store have taken the payment that a receipt tells of.</summary>
    internal void PayForTests(bool pay) { paying = pay; }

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
                if (context.Request.HasEntityBody)
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) q.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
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
            case "user":
                return path.Length < 2 ? null : Users(path[1], q);
            case "friend":
                return path.Length < 2 ? null : Friends(path[1], q);
            case "card":
                if (path.Length < 2 || path[1] != "save") return null;
                Player(Require(q, "udid")).cards = Require(q, "cards");
                return Json(new { udid = q["udid"], cards = q["cards"] });
            case "version":
                return path.Length < 3 ? null : Json(CheckVersion(new Version(path[1]), path[2]));
        }
        return null;
    }

    string Users(string call, NameValueCollection q)
    {
        switch (call)
        {
            case "register":
                string udid = Require(q, "udid"), nickname = Require(q, "nickname");
                if (accounts.Any(a => a.Value.nickname == nickname && a.Key != udid)) throw new Exception("nickname taken: " + nickname);
                if (!accounts.ContainsKey(udid)) accounts[udid] = new Account();
                accounts[udid].nickname = nickname;
                return Json(new { udid = udid, nickname = nickname });
            case "search":
                int gem = int.Parse(Require(q, "gem"));
                if (gem < 1 || gem > 5) throw new Exception("no gem " + gem);
                return Json(accounts.Where(a => a.Value.gems[gem - 1] > 0).Select(a => new { udid = a.Key, nickname = a.Value.nickname, gem = a.Value.gems[gem - 1] }));
            case "gems":
                Account player = Player(Require(q, "uuid"));
                for (int i = 1; i <= 5; i++)
                    if (q["gem" + i] != null) player.gems[i - 1] = int.Parse(q["gem" + i]);
                return Json(Gemset(q["uuid"]));
        }
        return null;
    }

    string Friends(string call, NameValueCollection q)
    {
        switch (call)
        {
            case "invite":
                string inviter = Require(q, "inviter_udid"), nickname = Require(q, "nickname");
                Player(inviter);
                string invitee = accounts.Where(a => a.Value.nickname == nickname).Select(a => a.Key).FirstOrDefault() ?? throw new Exception("no player " + nickname);
                if (invitee == inviter) throw new Exception("one can't invite oneself");
                if (friendships.Any(f => f.udid == inviter && f.friend_udid == invitee)) throw new Exception("already friends");
                Invitation invitation = invitations.FirstOrDefault(i => i.inviter_udid == inviter && i.invitee_udid == invitee && i.result == 0);
                if (invitation == null)
                {
                    invitation = new Invitation { id = ++next, inviter_udid = inviter, invitee_udid = invitee, inviter_nickname = accounts[inviter].nickname, invitee_nickname = nickname };
                    invitations.Add(invitation);
                }
                return Json(invitation);
            case "invitations":
                string udid = Require(q, "udid");
                return Json(invitations.Where(i => i.invitee_udid == udid));
            case "dispose":
                int id = int.Parse(Require(q, "id")), result = int.Parse(Require(q, "result"));
                Invitation answered = invitations.FirstOrDefault(i => i.id == id && i.invitee_udid == Require(q, "udid")) ?? throw new Exception("no invitation " + id + " to " + q["udid"]);
                if (answered.result != 0) throw new Exception("invitation " + id + " already answered");
                if (result != 1 && result != -1) throw new Exception("result is 1 or -1");
                answered.result = result;
                if (result == 1)
                {
                    string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    friendships.Add(new Friendship { fid = ++next, udid = answered.inviter_udid, friend_udid = answered.invitee_udid, connected_time = now });
                    friendships.Add(new Friendship { fid = ++next, udid = answered.invitee_udid, friend_udid = answered.inviter_udid, connected_time = now });
                }
                return Json(answered);
            case "list":
                string owner = Require(q, "udid");
                Player(owner);
                return Json(friendships.Where(f => f.udid == owner).Select(f => new
                {
                    fid = f.fid, udid = f.udid, friend_udid = f.friend_udid, connected_time = f.connected_time,
                    cards = (object)accounts[f.friend_udid].cards ?? new object[0],
                    gems = Gemset(f.friend_udid),
                    nickname = accounts[f.friend_udid].nickname
                }));
        }
        return null;
    }

    /// <summary>A registered player, or an error for an unknown udid.</summary>
    Account Player(string udid)
    {
        return accounts.TryGetValue(udid, out Account a) ? a : throw new Exception("no player " + udid);
    }

    object Gemset(string udid)
    {
        int[] g = accounts[udid].gems;
        return new { udid = udid, gem1 = g[0], gem2 = g[1], gem3 = g[2], gem4 = g[3], gem5 = g[4] };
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
        if (!paying) return 4;
        string order = Require(q, "order_id");
        if (!orders.Contains(order)) return 3;
        using (JsonDocument receipt = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Require(q, "receipt_data")))))
        {
            JsonElement r = receipt.RootElement;
            if (r.GetProperty("productId").GetString() != Require(q, "product_id")) return 4;
            if (paidOrders.Contains(order) || !paidReceipts.Add(r.GetProperty("orderId").GetString())) return 2;
        }
        paidOrders.Add(order);
        return 1;
    }

    static string Require(NameValueCollection q, string key)
    {
        return q[key] ?? throw new Exception("missing " + key);
    }

    static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };
    static string Json(object o) { return JsonSerializer.Serialize(o, fields); }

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
