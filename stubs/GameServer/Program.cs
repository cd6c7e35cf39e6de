// Stand-in for the game's server: HTTP on 127.0.0.1. POST /ph-spring/api/endpoint goes through the generated
// RainbowHeroesService.Processor (Service.cs); POST /logger.php is printed; GET serves files from www/;
// POST /admin/fail?code=C&count=N[&msg=M] makes the next N calls throw RHException(C); POST /admin/clock?add=S moves time.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class GameServerHost
	{
		public const string ApiPath = "/ph-spring/api/endpoint";
		public const string LoggerPath = "/logger.php";

		public GameService Service { get; private set; }
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		public string WwwDir { get; private set; }
		public Action<string> Log = s => Console.WriteLine(s);

		HttpListener mListener;
		Thread mThread;

		// port 0 picks a free port. settingsPath null: settings.json beside wwwDir, then beside the program.
		public static GameServerHost Start(int port, string wwwDir, string settingsPath = null)
		{
			if (settingsPath == null)
			{
				settingsPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(wwwDir).TrimEnd(Path.DirectorySeparatorChar)) ?? ".", "settings.json");
				if (!File.Exists(settingsPath))
					settingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");
			}
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			GameServerHost host = new GameServerHost { Port = port, WwwDir = Path.GetFullPath(wwwDir) };
			host.Service = new GameService(ServerSettings.Load(settingsPath));
			host.mListener = new HttpListener();
			host.mListener.Prefixes.Add(host.BaseUrl);
			host.mListener.Start();
			host.mThread = new Thread(host.Loop) { IsBackground = true, Name = "GameServer" };
			host.mThread.Start();
			return host;
		}

		public void Stop()
		{
			try { mListener.Stop(); mListener.Close(); } catch (Exception) { }
		}

		void Loop()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = mListener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			HttpListenerResponse res = ctx.Response;
			try
			{
				string path = req.Url.AbsolutePath;
				if (req.HttpMethod == "POST")
				{
					byte[] body = ReadAll(req.InputStream);
					if (path == ApiPath)
						Reply(res, 200, "application/x-thrift", Service.Handle(body));
					else if (path == LoggerPath)
					{
						NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
						Log("[logger] uid=" + form["uid"] + " log=" + form["log"]);
						Reply(res, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
					}
					else if (path.StartsWith("/admin/") && IPAddress.IsLoopback(req.RemoteEndPoint.Address))
						Admin(path, req.QueryString, res);
					else
						Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
				else if (req.HttpMethod == "GET" || req.HttpMethod == "HEAD")
				{
					string file = Path.GetFullPath(Path.Combine(WwwDir, Uri.UnescapeDataString(path).TrimStart('/')));
					bool found = file.StartsWith(WwwDir + Path.DirectorySeparatorChar) && File.Exists(file);
					if (Service.Verbose)
						Log("[files] " + req.HttpMethod + " " + path + (found ? " 200" : " 404"));
					if (found)
						Reply(res, 200, file.EndsWith(".xml") ? "text/xml" : file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? "text/plain" : "application/octet-stream",
							req.HttpMethod == "HEAD" ? new byte[0] : File.ReadAllBytes(file));
					else
						Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
				else
					Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
			}
			catch (Exception ex)
			{
				Log("[server] error " + req.HttpMethod + " " + req.Url.AbsolutePath + ": " + ex.Message);
				try { Reply(res, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch (Exception) { }
			}
		}

		void Admin(string path, NameValueCollection query, HttpListenerResponse res)
		{
			int n;
			if (path == "/admin/fail" && int.TryParse(query["code"], out n))
			{
				int count;
				if (!int.TryParse(query["count"], out count))
					count = 1;
				Service.FailNext(n, count, query["msg"]);
				Reply(res, 200, "text/plain", Encoding.UTF8.GetBytes("next " + count + " calls fail with " + n));
			}
			else if (path == "/admin/clock" && int.TryParse(query["add"], out n))
			{
				lock (Service) Service.ClockOffset += n;
				Reply(res, 200, "text/plain", Encoding.UTF8.GetBytes("clock offset " + Service.ClockOffset));
			}
			else
				Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		}

		static byte[] ReadAll(Stream s)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		static void Reply(HttpListenerResponse res, int status, string type, byte[] body)
		{
			res.StatusCode = status;
			res.ContentType = type;
			res.ContentLength64 = body.Length;
			if (body.Length > 0)
				res.OutputStream.Write(body, 0, body.Length);
			res.OutputStream.Close();
		}
	}

	public static class Program
	{
		// dotnet run --project stubs/GameServer -- PORT [WWW_DIR]
		public static int Main(string[] args)
		{
			int port = 8080;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer PORT [WWW_DIR]");
				return 2;
			}
			string www = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
			GameServerHost host = GameServerHost.Start(port, www);
			host.Service.Verbose = true;
			Console.WriteLine("game server on " + host.BaseUrl + " (files: " + host.WwwDir + ")");
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.WaitOne();
			host.Stop();
			return 0;
		}
	}
}
