/*
 * Drives the host program through screen changes with scripted commands and checks the scene,
 * sprite, sound, ad and camera lines it prints. Each test starts a fresh host through Host.Run, so
 * unlocked stages and help flags come only from the prefs text it passes. Scenes reads back the
 * order in which scenes loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Keeps scene loads in order and cuts the six-character "scene " prefix, so "scene Stage2"
	/// becomes "Stage2".
	/// </summary>
	static string[] Scenes(List<string> lines) => lines.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)).ToArray();

	[Fact]
	public void SelectOffersTheUnlockedStagesOnly()
	{
		// With stage 3 as the highest unlocked, Btn2 shows btn_stage with its number and Btn3
		// shows btn_red. Btn4 to Btn20 are locked, with btn_key and empty text, 17 in all. Tapping
		// the locked Btn5 plays no cursor sound and loads nothing.
		var lines = Host.Run("send Canvas GoSelect;wait 0.3;show;tap Btn5;wait 0.5", prefs: "DB_MAX_STAGE_NO=3");
		Assert.Contains("  Btn2 pos (-0.6, 3) sprite btn_stage", lines);
		Assert.Contains("    Text pos (-0.6, 3) text \"2\"", lines);
		Assert.Contains("  Btn3 pos (0.6, 3) sprite btn_red", lines);
		for (int i = 4; i <= 20; i++) Assert.EndsWith("sprite btn_key", lines.Single(l => l.StartsWith($"  Btn{i} ")));
		Assert.Equal(17, lines.Count(l => l.EndsWith("text \"\"") && l.StartsWith("    Text")));
		Assert.Single(lines, "sound cursor27");
		Assert.Equal(new[] { "TitleLayer", "SelectLayer" }, Scenes(lines));
	}

	[Fact]
	public void HelpComesBeforeTheFirstStageOnly()
	{
		// Help is not marked as seen yet, so the first stage start goes through HelpLayer, and the
		// later start from Btn1 goes straight to Stage1. The second run opens help from the title,
		// and GoFromHelp then leads to EditLayer.
		var lines = Host.Run("send Canvas GoSelect;wait 0.3;tap Btn2;wait 0.3;send Canvas GoFromHelp;wait 0.3"
			+ ";send GameCanvas GoTitle;wait 0.3;send Canvas GoSelect;wait 0.3;tap Btn1;wait 0.3", prefs: "DB_MAX_STAGE_NO=2");
		Assert.Equal(new[] { "TitleLayer", "SelectLayer", "HelpLayer", "Stage2", "TitleLayer", "SelectLayer", "Stage1" }, Scenes(lines));
		lines = Host.Run("send Canvas GoHelp;wait 0.3;send Canvas GoFromHelp;wait 0.3");
		Assert.Equal(new[] { "TitleLayer", "HelpLayer", "EditLayer" }, Scenes(lines));
	}

	[Fact]
	public void ButtonsChangeScreenOnceAPress()
	{
		var steps = new[] { "Canvas GoSelect", "", "GameCanvas GoTitle", "Canvas GoEdit", "Canvas GoTitle", "Canvas GoHelp",
			"Canvas GoTitle", "Canvas GoResult", "Canvas GoSelect", "", "GameCanvas GoResult", "Canvas GoGameResult", "GameCanvas GoTitle" };
		// Each step is sent twice before its wait, and an empty step taps Btn2 twice. The 13 steps
		// give 14 scenes, counting the starting title. One cursor sound per step shows that every
		// second press was dropped.
		var lines = Host.Run(string.Join(";", steps.Select(s => s == "" ? "tap Btn2;tap Btn2;wait 0.3" : $"send {s};send {s};wait 0.3")),
			prefs: "DB_HELP_LAYER=1\nDB_MAX_STAGE_NO=2");
		Assert.Equal(new[] { "TitleLayer", "SelectLayer", "Stage2", "TitleLayer", "EditLayer", "TitleLayer", "HelpLayer",
			"TitleLayer", "ResultLayer", "SelectLayer", "Stage2", "ResultLayer", "Stage2", "TitleLayer" }, Scenes(lines));
		Assert.Equal(steps.Length, lines.Count(l => l == "sound cursor27"));
	}

	[Theory]
	[InlineData("IPhonePlayer", "IOS")]
	[InlineData("Android", "ANDROID")]
	public void EveryFourthResultShowsAnInterstitial(string platform, string ids)
	{
		var lines = Host.Run(string.Concat(Enumerable.Repeat("send Canvas GoResult;wait 0.3;send Canvas GoTitle;wait 0.3;", 5)), "--platform " + platform);
		Assert.Equal(new[] { $"ad initialize YOUR_{ids}_ADMOB_APP_ID", $"ad banner YOUR_{ids}_BANNER_UNIT_ID Banner Top loaded",
			$"ad interstitial YOUR_{ids}_INTERSTITIAL_UNIT_ID loaded" }, lines.Skip(1).Take(3));
		var results = lines.Select((l, i) => (l, i)).Where(t => t.l == "scene ResultLayer").Select(t => t.i).ToList();
		Assert.Equal(5, results.Count);
		// The fourth result screen, at index 3, shows the interstitial, destroys it and loads the
		// next one. With the three start-up ad lines, that makes 6.
		Assert.Equal(new[] { "shown", "destroyed", "loaded" }, lines.Skip(results[3] + 1).Take(3).Select(l => l.Split(' ').Last()));
		Assert.Equal(6, lines.Count(l => l.StartsWith("ad ")));
	}

	[Fact]
	public void ClearScreenClapsAndTheAudienceJumps()
	{
		var lines = Host.Run("send Canvas GoSelect;wait 0.3;send Canvas GoClear;wait 0.5;show;wait 1;show;send Canvas GoTitle;wait 0.3");
		Assert.Equal(new[] { "TitleLayer", "SelectLayer", "ClearLayer", "TitleLayer" }, Scenes(lines));
		Assert.Contains("sound Clapping_short", lines);
		var audience = lines.Where(l => l.StartsWith("audien_19")).ToList();
		Assert.Equal("audien_19 pos (1.5, -2)", audience[0]);
		Assert.Equal("audien_19 pos (-1.3, -1.77) rot 233.3", audience[1]);
	}

	[Theory]
	[InlineData("Android", true)]
	[InlineData("IPhonePlayer", false)]
	public void BackKeyQuitsOnAndroid(string platform, bool quits)
	{
		var lines = Host.Run("back;show", "--platform " + platform);
		Assert.Equal(quits, lines.Contains("quit"));
		Assert.Equal(!quits, lines.Any(l => l.StartsWith("MainCamera")));
	}

	[Theory]
	[InlineData("1536x2048", "size 5.68 rect (0.124, 0, 0.751, 1)")]
	[InlineData("1125x2436", "size 6.93 rect (0, 0, 1, 1)")]
	public void CameraFitsTheScreen(string screen, string camera)
	{
		// On the 1536x2048 screen the viewport narrows to a centred band 0.751 wide. On the taller
		// screen it fills the whole screen.
		Assert.Contains("MainCamera pos (0, 0) " + camera, Host.Run("show", "--screen " + screen));
	}
}
