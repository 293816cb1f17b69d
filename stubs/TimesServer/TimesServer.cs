// Stand-in for the game's times server (not the server): answers serverScript's two requests on
// 127.0.0.1 from a records file, one record a line: key,name,value.
//   leastvalue?key=K  the least value kept under K
//   leastname?key=K   the name that holds it
// A key with no record, or any other request, gets 404.
// Usage: TimesServer PORT RECORDS-FILE
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public static class TimesServer
{
	public static void Main (string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("listening on " + listener.Prefixes.First());
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string key = context.Request.QueryString["key"];
			string[] least = File.ReadLines(args[1]).Select(line => line.Split(',')).Where(record => record.Length == 3 && record[0] == key).OrderBy(record => int.Parse(record[2])).FirstOrDefault();
			string path = context.Request.Url.AbsolutePath;
			string reply = least == null ? null : path == "/leastvalue" ? least[2] : path == "/leastname" ? least[1] : null;
			context.Response.StatusCode = reply == null ? 404 : 200;
			context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply ?? "not found"));
			context.Response.Close();
		}
	}
}
