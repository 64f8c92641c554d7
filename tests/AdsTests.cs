/*
 * Checks the result popup's ads both ways against a loopback address. First Property.ApiUrl names
 * a free port with nothing listening, so the run ends with no ads background. Then a local
 * HttpListener on that same root serves two ads, and the game is restarted. Both titles must show,
 * and a tap on the second must open its link. The saved address is restored in finally.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>J16: the result popup's ads fetch recommendations from Property.ApiUrl, show an icon each and open a link on a press.</summary>
public class AdsTests : SceneTest
{
	static int FreePort()
	{
		// Port 0 lets the system pick a free port; stopping releases it for the HttpListener.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Serves the recommendations JSON and 32 x 32 PNG icons on 127.0.0.1 until disposed.</summary>
	static HttpListener Serve(string root)
	{
		HttpListener http = new HttpListener();
		http.Prefixes.Add(root);
		http.Start();
		string json = "{\"ads\":[{\"url\":\"" + root + "app/0\",\"title\":\"Ad Zero\",\"icon\":\"" + root + "icon.png\"},"
			+ "{\"url\":\"" + root + "app/1\",\"title\":\"Ad One\",\"icon\":\"" + root + "icon.png\"}]}";
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 32, 0, 0, 0, 32 };
		// Paths ending in .png get the icon bytes and any other path gets the JSON; the catch ends
		// the thread once the listener is closed.
		new Thread(() =>
		{
			try
			{
				while (http.IsListening)
				{
					HttpListenerContext c = http.GetContext();
					byte[] body = c.Request.Url.AbsolutePath.EndsWith(".png") ? png : Encoding.UTF8.GetBytes(json);
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return http;
	}

	/// <summary>Plays a triangle run to its time-up, then runs frames until the ads settle (at most 10 s of wall time).</summary>
	void PlayToResult(Func<bool> settled)
	{
		ToStageSelect();
		StartRun("Triangle");
		Commands.Wait(62f);
		// The ads arrive over real HTTP, so the limit is wall time; Sleep leaves the server thread
		// time to answer.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!settled() && DateTime.Now < end) { Commands.Frames(1); Thread.Sleep(5); }
	}

	[Fact]
	public void AdsHideWhenTheRequestFailsElseShowAnIconEachThatOpensItsLink()
	{
		string saved = Property.ApiUrl;
		string root = "http://127.0.0.1:" + FreePort() + "/";
		HttpListener http = null;
		try
		{
			Property.ApiUrl = root;
			// The request fails, so the wait ends as soon as no ads background shows.
			PlayToResult(() => !Screen().Exists(l => l.StartsWith("shape Sprite (BackGround)")));
			Assert.Contains(Screen(), l => l.StartsWith("button ButtonRestart"));
			Assert.DoesNotContain(Screen(), l => l.StartsWith("shape Sprite (BackGround)"));

			http = Serve(root);
			// Restart keeps ApiUrl, so the next run fetches from the now-serving listener.
			Restart();
			PlayToResult(() => Screen().Count(l => l.StartsWith("text \"Ad ")) == 2);
			Assert.Contains(Screen(), l => l.StartsWith("text \"Ad Zero\" Title (140, "));
			Assert.Contains(Screen(), l => l.StartsWith("text \"Ad One\" Title (240, "));
			// (240, 150) falls on the second ad, whose title sits at x 240.
			string log = Log(() => Commands.Tap(240, 150));
			Assert.Contains("Application.OpenURL: " + root + "app/1", log);
		}
		finally
		{
			if (http != null) { http.Close(); }
			Property.ApiUrl = saved;
		}
	}
}
