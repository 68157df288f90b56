using System.Linq;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartsAtTitleAndGoesToSelectOnce()
	{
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
