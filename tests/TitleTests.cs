/*
 * Checks the title screen: it comes up first, changes screen once for a repeated press, and fills
 * its four app icons either from built-in entries or from a list served over HTTP. RunServed
 * starts a loopback HttpListener and points the host's WEB_BASE_URL at it. Every request the
 * program makes, for the list or for an image, then lands there with its path kept.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartsAtTitleAndGoesToSelectOnce()
	{
		// GoSelect is sent twice in a row. A single select scene and a single cursor sound show
		// that the repeat is dropped.
		var lines = Host.Run("show;send Canvas GoSelect;send Canvas GoSelect;wait 0.1;show;wait 0.1;show");
		Assert.Equal("scene TitleLayer", lines[0]);
		int select = lines.IndexOf("scene SelectLayer");
		var title = lines.Take(select).ToList();
		foreach (var manager in new[] { "CommonManager", "AudioManager", "AdManager" })
			Assert.Contains(manager + " pos (0, 0)", title);
		Assert.Single(lines, "sound cursor27");
		// 0.1 s after the press the title still shows; 0.15 s after it the select screen loads.
		Assert.Equal(2, title.Count(l => l.StartsWith("  IconNew")));
		Assert.Single(lines, "scene SelectLayer");
		Assert.Contains("  Btn1 pos (-1.8, 3) sprite btn_red", lines.Skip(select));
	}
}

public class IconTests
{
	[Theory]
	[InlineData("IPhonePlayer", "https://itunes.apple.com/app/apple-store/id0000000002?pt=0000000&ct=ic&mt=8",
		"https://itunes.apple.com/jp/developer/app-maker/id000000000")]
	[InlineData("Android", "https://play.google.com/store/apps/details?id=jp.example.spider",
		"https://app-maker.example/web/android.html")]
	public void WithoutListLocalIconsShowAndPagesOpen(string platform, string secondApp, string store)
	{
		// No web base is set, so the list request goes to its own host. The test expects a line
		// with that error prefix, along with the built-in icons and names.
		var lines = Host.Run("wait 0.1;show;send MainCamera BtnIcon 1;send Canvas GoPolicy;wait 0.2;send Canvas GoStore;wait 0.2",
			"--platform " + platform);
		Assert.Contains(lines, l => l.StartsWith("Iconテキスト取得エラー"));
		Assert.Contains("  Icon1 pos (-1.8, -3) texture icon_pickel", lines);
		string[] names = { "ﾊﾟﾜｰｼｮﾍﾞﾙ", "ｽﾊﾟｲﾀﾞｰﾌｫｰﾙ", "壁げりｼﾞｬﾝﾌﾟ", "ﾌﾞﾛｯｸﾂﾐﾂﾐ" };
		for (int i = 0; i < 4; i++) Assert.Contains(lines, l => l.StartsWith($"  IconName{i + 1} ") && l.EndsWith($"text \"{names[i]}\""));
		// Pressing an icon opens its page with no sound. The policy and store buttons each play
		// the cursor sound before opening.
		var opened = lines.Where(l => l.StartsWith("open ") || l == "sound cursor27").ToList();
		Assert.Equal(new[] { "open " + secondApp, "sound cursor27", "open https://app-maker.example/web/policy.html",
			"sound cursor27", "open " + store }, opened);
	}

	[Fact]
	public void ServedListFillsTheIconsAndTheirStorePages()
	{
		// Each line holds a key, an image address, a store address, a display name and up to two
		// numbers. The short line, the hammer entry and delta never reach the slots checked below.
		const string list = "hammer https://icons.example/img/hammer.png https://store.example/hammer Hammer 0 9\n"
			+ "short https://icons.example/img/short.png\n"
			+ "first https://icons.example/img/first.png https://store.example/first First 1\n"
			+ "delta https://icons.example/img/delta.png https://store.example/delta Delta 0\n"
			+ "alpha https://icons.example/img/alpha.png https://store.example/alpha Alpha 0 3\n"
			+ "beta https://icons.example/img/beta.png https://store.example/beta Beta 0 1\n"
			+ "gamma https://icons.example/img/gamma.png https://store.example/gamma Gamma 0 2\n";
		var lines = RunServed(list, "wait 0.1;show;send MainCamera BtnIcon 0;send MainCamera BtnIcon 1;send MainCamera BtnIcon 2;send MainCamera BtnIcon 3");
		// Texture names come from the image URL's file name, so a served image shows as first.png.
		Assert.Contains("  Icon1 pos (-1.8, -3) texture first.png", lines);
		Assert.Contains("  IconName1 pos (-1.8, -3.7) text \"First\"", lines);
		Assert.Contains("  IconNew pos (-1.5, -2.6) sprite icon_new", lines);
		var shown = new[] { "first" }.Concat(Enumerable.Range(2, 3).Select(i =>
			lines.Single(l => l.StartsWith($"  Icon{i} ")).Split(' ').Last().Replace(".png", ""))).ToList();
		// Slots 2 to 4 may come in any order, so their names are sorted before comparing. Names
		// are matched in lower case because the list capitalizes them.
		Assert.Equal(new[] { "alpha", "beta", "gamma" }, shown.Skip(1).OrderBy(n => n));
		for (int i = 1; i < 4; i++) Assert.Contains(lines, l => l.StartsWith($"  IconName{i + 1} ") && l.ToLower().EndsWith($"\"{shown[i]}\""));
		// BtnIcon n opens the store page of slot n+1, in the order pressed.
		Assert.Equal(shown.Select(n => "open https://store.example/" + n), lines.Where(l => l.StartsWith("open ")));
	}

	[Fact]
	public void ServedListWithTooFewAppsFillsWhatItCan()
	{
		const string list = "first https://icons.example/img/first.png https://store.example/first First 1\n"
			+ "alpha https://icons.example/img/alpha.png https://store.example/alpha Alpha 0 3\n"
			+ "first https://icons.example/img/first.png https://store.example/first First 0 2\n";
		var lines = RunServed(list, "wait 0.1;show;send MainCamera BtnIcon 1");
		// The repeated first entry is not used again, so the third slot stays inactive.
		Assert.Contains("  Icon2 pos (-0.6, -3) texture alpha.png", lines);
		Assert.Contains("  Icon3 (inactive) pos (0.6, -3)", lines);
		Assert.Contains("open https://store.example/alpha", lines);
	}

	/// <summary>Runs the title with its icon list and images served on loopback.</summary>
	static List<string> RunServed(string list, string commands)
	{
		using var server = new HttpListener();
		int port = FreePort();
		server.Prefixes.Add($"http://127.0.0.1:{port}/");
		server.Start();
		Task.Run(() => {
			while (server.IsListening) {
				var context = server.GetContext();
				var path = context.Request.Url.AbsolutePath;
				// Only the list path gets the list. Any other path answers with text naming that
				// path, which is enough for a texture whose name comes from the URL alone.
				var body = Encoding.UTF8.GetBytes(path == "/icon/txt/list_ios.txt" ? list : "image " + path);
				context.Response.OutputStream.Write(body);
				context.Response.Close();
			}
		});
		return Host.Run(commands, webBase: $"http://127.0.0.1:{port}");
	}

	static int FreePort()
	{
		// Port 0 lets the system pick a free loopback port, which is read and then released so the
		// HttpListener can take it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}
}
