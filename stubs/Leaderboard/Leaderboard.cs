// Stand-in for the game's online leaderboard, a game's server: a small HTTP server on 127.0.0.1 that answers
// the query of HighScoresRecord.queryScore from a score file of one score per line, with the scores best
// first, from offset, at most count, one per line. Start: dotnet run --project stubs/Leaderboard -- FILE PORT
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class Leaderboard
{
	public static void Main(string[] args)
	{
		Start(args[0], int.Parse(args[1]));
		Console.WriteLine("leaderboard on http://127.0.0.1:" + args[1] + "/ from " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(string scoreFile, int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => Serve(listener, scoreFile)) { IsBackground = true }.Start();
		return listener;
	}

	static void Serve(HttpListener listener, string scoreFile)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			byte[] body = Encoding.UTF8.GetBytes(Answer(File.ReadAllLines(scoreFile), context.Request.QueryString));
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	static string Answer(string[] lines, NameValueCollection query)
	{
		int offset = int.TryParse(query["offset"], out int o) ? o : 0;
		int count = int.TryParse(query["count"], out int c) ? c : lines.Length;
		return string.Concat(lines.Where(l => l.Trim().Length > 0).Select(l => int.Parse(l.Trim()))
			.OrderByDescending(s => s).Skip(offset).Take(count).Select(s => s + "\n"));
	}
}
