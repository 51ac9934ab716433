// Stand-in for the game's referrals and config web service (register, submit, poll, config files), on 127.0.0.1, state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class ReferralsServer
{
	/// <summary>Usage: ReferralsServer PORT CONFIGDIR.</summary>
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Start(port, args.Length > 1 ? args[1] : ".");
		Console.WriteLine("referrals server on http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Serves on a background thread until the returned listener is stopped.</summary>
	public static HttpListener Start(int port, string configDir)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		var codes = new Dictionary<string, int>();
		var used = new HashSet<string>();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (Exception) { continue; }
				string body = Answer(context.Request, codes, used, configDir);
				try
				{
					context.Response.StatusCode = body == null ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception) { } // the client went away
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>codes holds each registered code with its referrals not yet polled; used, each "me them" pair accepted.</summary>
	static string Answer(HttpListenerRequest request, Dictionary<string, int> codes, HashSet<string> used, string configDir)
	{
		var q = request.QueryString;
		string path = request.Url.AbsolutePath;
		if (path.StartsWith("/config/"))
		{
			var file = Path.Combine(configDir, Path.GetFileName(path));
			return File.Exists(file) ? File.ReadAllText(file) : null;
		}
		if (path != "/referral") return null;
		if (q["register"] == "true")
		{
			string code;
			do code = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant(); while (codes.ContainsKey(code));
			codes[code] = 0;
			return code;
		}
		if (q["submit"] == "true")
		{
			string me = q["me"], them = q["them"];
			if (them == null || them == me || !codes.ContainsKey(them) || !used.Add(me + " " + them)) return "FAIL";
			codes[them]++;
			return "OK";
		}
		if (q["poll"] == "true")
		{
			string id = q["id"] ?? "";
			int count;
			if (codes.TryGetValue(id, out count)) codes[id] = 0;
			return count.ToString();
		}
		return null;
	}
}
