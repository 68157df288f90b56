/*
 * Plays stages through the host and checks the sounds, scenes and unlocked stage buttons that
 * result. Play keeps one Host open and trades a show command and a one-frame wait with it each
 * frame, so the positions printed in one frame decide the next input. The other tests hold still,
 * move the player or press Back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StageTests
{
	/// <summary>
	/// {0} is the stage button number to tap on the select screen.
	/// </summary>
	const string Enter = "send Canvas GoSelect;wait 0.3;tap Btn{0};wait 0.3";
	/// <summary>
	/// These are one frame, gravity, and the point where the ball rests before a toss. Play treats
	/// a ball within 0.006 of that point as not yet tossed.
	/// </summary>
	const float Dt = 1 / 60f, G = -9.81f, BallX = 2.738f, BallY = -3.636f;

	static (float x, float y) Pos(string line)
	{
		var m = Regex.Match(line, @"pos \((\S+), (\S+)\)");
		return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Plays a stage as a person would: reads the ball each frame, works out from its flight since
	/// the toss where it comes down in front of the hammer, moves there and swings three frames ahead.
	/// </summary>
	static List<string> Play(int stage, string prefs)
	{
		using var host = new Host(prefs: "DB_HELP_LAYER=1\n" + prefs);
		host.Send(string.Format(Enter, stage));
		host.ReadUntil(l => l.StartsWith("scene Stage"));
		int frames = 0;
		bool swung = false;
		string moving = null;
		while (true) {
			host.Send("show");
			// A scene line in place of a hammer line means the stage has ended.
			var hands = host.ReadUntil(l => l.StartsWith("  Hammer ") || l.StartsWith("scene "));
			if (hands.StartsWith("scene ")) break;
			var (hx, hy) = Pos(hands);
			var (bx, by) = Pos(host.ReadUntil(l => l.StartsWith("BallObj ")));
			if (Math.Abs(bx - BallX) < 0.006f && Math.Abs(by - BallY) < 0.006f) {
				frames = 0;
				swung = false;
			} else if (++frames >= 3 && !swung) {
				// Each frame the ball does v += G·dt and then y += v·dt. After n frames that gives
				// y = y0 + n·dt·v0 + G·dt²·n(n+1)/2. Solving for v0 and adding G·dt·n gives the
				// current vertical speed. At n = 3 the gravity term is 6·G·dt².
				float vx = (bx - BallX) / (frames * Dt);
				float vy = (by - BallY - G * Dt * Dt * frames * (frames + 1) / 2) / (frames * Dt) + G * Dt * frames;
				float x = bx, y = by;
				int k = 0;
				// Steps the ball ahead until it falls to 0.6 below the hammer, for at most 200
				// frames. k counts the frames until then.
				for (; k < 200 && (vy >= 0 || y > hy - 0.6f); k++) {
					vy += G * Dt;
					x += vx * Dt;
					y += vy * Dt;
				}
				// The player stands 0.8 left of the landing point, held within its reach of -2.5
				// to -0.7. A 0.05 dead band keeps it from jittering, and a button is sent only
				// when the direction changes.
				float want = Math.Clamp(x - 0.8f, -2.5f, -0.7f);
				var move = want < hx - 0.05f ? "BtnLeft" : want > hx + 0.05f ? "BtnRight" : "BtnMoveCancel";
				if (move != moving) host.Send("send GameCanvas " + (moving = move));
				if (k <= 3) {
					host.Send("send GameCanvas BtnHammer");
					swung = true;
				}
			}
			host.Send("wait 0.0167");
		}
		// The show sent last lists the next scene.
		return host.Finish();
	}

	[Theory]
	[InlineData("", 2)]
	[InlineData("DB_MAX_STAGE_NO=3", 3)]
	public void ThreeHomeRunsClearStageOneAndNeverLowerTheUnlockedStage(string prefs, int unlocked)
	{
		// Without prefs, clearing stage 1 makes stage 2 the highest unlocked. With 3 already
		// unlocked, it stays at 3.
		var lines = Play(1, prefs);
		Assert.Contains(lines, l => l == "sound don07" || l == "sound don15" || l == "sound hit22");
		Assert.Equal(3, lines.Count(l => l == "sound power27"));
		int clear = lines.IndexOf("sound power32");
		Assert.True(clear > 0 && lines.IndexOf("scene SelectLayer", clear) > clear);
		Assert.EndsWith("sprite btn_red", lines.Single(l => l.StartsWith($"  Btn{unlocked} ")));
		Assert.EndsWith("sprite btn_key", lines.Single(l => l.StartsWith($"  Btn{unlocked + 1} ")));
	}

	[Fact]
	public void StageTwentyClearedGoesToTheClearScreen()
	{
		var lines = Play(20, "DB_MAX_STAGE_NO=20");
		Assert.Equal(3, lines.Count(l => l == "sound power27"));
		Assert.Contains("scene ClearLayer", lines);
	}

	[Fact]
	public void FiveMissedBallsEndTheGame()
	{
		var lines = Host.Run(string.Format(Enter, 1) + ";wait 40", prefs: "DB_HELP_LAYER=1");
		Assert.Equal(5, lines.Count(l => l == "sound pyoro25"));
		Assert.DoesNotContain("sound power27", lines);
		Assert.True(lines.IndexOf("scene ResultLayer") > lines.IndexOf("sound fm007"));
	}

	[Fact]
	public void PlayerMovesWithinItsBoundsAndSwingsOnce()
	{
		var lines = Host.Run(string.Format(Enter, 1) + ";send GameCanvas BtnLeft;wait 1;show;send GameCanvas BtnRight;wait 0.5"
			+ ";send GameCanvas BtnMoveCancel;wait 0.5;show;send GameCanvas BtnRight;wait 1;show"
			+ ";send GameCanvas BtnHammer;wait 0.05;send GameCanvas BtnHammer;wait 1;send GameCanvas BtnHammer", prefs: "DB_HELP_LAYER=1");
		var x = lines.Where(l => l.StartsWith("PlayerObj ")).Select(l => Pos(l).x).ToList();
		Assert.InRange(x[0], -2.54f, -2.5f);
		Assert.InRange(x[1], -1.54f, -1.46f);
		// These ranges imply a speed of about 2 units a second and stops at -2.5 and -0.7. The
		// press 0.05 s after the first swing is ignored, so three presses give two swings.
		Assert.InRange(x[2], -0.7f, -0.66f);
		Assert.Equal(2, lines.Count(l => l == "sound swing01"));
	}

	[Fact]
	public void BackKeyOnAndroidLeavesTheStageForTheResult()
	{
		var lines = Host.Run(string.Format(Enter, 1) + ";wait 0.5;back;wait 0.1", "--platform Android", "DB_HELP_LAYER=1");
		Assert.Equal("scene ResultLayer", lines.Last(l => l.StartsWith("scene ")));
		Assert.DoesNotContain("quit", lines);
	}
}
