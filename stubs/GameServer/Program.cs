// Stand-in for the game's server, on loopback only: the two calls that the game makes.
//   GET  /api/v1/products/       the rentable products: the JSON file it is given (objects with "app_code")
//   POST /api/v1/user/products/  records user_id and product_app_code (printed as "recorded ...")
// Usage: GameServer PORT PRODUCTS.json   (it prints "listening PORT" once ready)
using System;
using System.IO;
using System.Net;
using System.Text;

public static class GameServer
{
	public static int Main(string[] args)
	{
		if (args.Length < 2) { Console.Error.WriteLine("usage: GameServer PORT PRODUCTS.json"); return 2; }
		int port = int.Parse(args[0]);
		string products = args[1];
		var listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		Console.WriteLine("listening " + port);
		Console.Out.Flush();
		while (true)
		{
			var ctx = listener.GetContext();
			var req = ctx.Request;
			string path = req.Url.AbsolutePath.TrimEnd('/') + "/";
			string body;
			int status = 200;
			if (req.HttpMethod == "GET" && path == "/api/v1/products/")
			{
				body = File.ReadAllText(products);
			}
			else if (req.HttpMethod == "POST" && path == "/api/v1/user/products/")
			{
				string form;
				using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) form = r.ReadToEnd();
				var fields = System.Web.HttpUtility.ParseQueryString(form);
				string user = fields["user_id"], product = fields["product_app_code"];
				Console.WriteLine("recorded user_id=" + user + " product_app_code=" + product);
				Console.Out.Flush();
				body = "{\"user_id\":\"" + user + "\",\"product_app_code\":\"" + product + "\"}";
			}
			else
			{
				status = 404;
				body = "{\"error\":\"not found\"}";
			}
			var bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}
}
