// Stand-in for the ad-switch server the game asks: GET /switcher?gameid=&channel=&version=&mno= answered from switches.json.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class SwitchServer
{
	public const string Prefix = "http://127.0.0.1:18406/";

	// Starts serving on a background thread; Stop() the returned listener to end.
	public static HttpListener Serve(string prefix, string jsonPath)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		var t = new Thread(() => {
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				try { Answer(ctx, jsonPath); } catch (Exception e) { Console.Error.WriteLine(e.Message); }
			}
		});
		t.IsBackground = true;
		t.Start();
		return listener;
	}

	static void Answer(HttpListenerContext ctx, string jsonPath)
	{
		var req = ctx.Request;
		int status = 200;
		string body;
		if (req.HttpMethod != "GET" || req.Url.AbsolutePath.TrimEnd('/') != "/switcher") { status = 404; body = "{\"code\":404}"; }
		else body = Lookup(req.QueryString["gameid"], req.QueryString["channel"], jsonPath);
		Console.WriteLine(req.HttpMethod + " " + req.Url.PathAndQuery + " -> " + body);
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "application/json";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	// switches.json: { gameid: { channel: { "adv-inject": bool, "adv-banner": bool } } }; read per request.
	static string Lookup(string game, string channel, string jsonPath)
	{
		using (var doc = JsonDocument.Parse(File.ReadAllText(jsonPath)))
		{
			JsonElement g, c;
			if (game == null || !doc.RootElement.TryGetProperty(game, out g)) return "{\"code\":1}";
			if (channel == null || !g.TryGetProperty(channel, out c)) return "{\"code\":0,\"adv-inject\":false,\"adv-banner\":false}";
			return "{\"code\":0,\"adv-inject\":" + Flag(c, "adv-inject") + ",\"adv-banner\":" + Flag(c, "adv-banner") + "}";
		}
	}

	static string Flag(JsonElement c, string name)
	{
		JsonElement v;
		return c.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.True ? "true" : "false";
	}

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : Prefix;
		string path = Path.Combine(AppContext.BaseDirectory, "switches.json");
		var listener = Serve(prefix, path);
		Console.WriteLine("Switch server on " + prefix + " (Enter or Ctrl+C to stop)");
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; listener.Stop(); Environment.Exit(0); };
		if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
		Console.ReadLine();
		listener.Stop();
	}
}
