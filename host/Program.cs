// The start: a console program doing Unity's part. It registers the scene builders, loads
// TitleLayer and reads commands, one a line, until end of input:
//   wait S | send OBJECT METHOD [INT] | tap OBJECT | back | show
// Options: --platform Android|IPhonePlayer, --screen WIDTHxHEIGHT.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static void Main(string[] args)
	{
		// Invariant culture makes float.Parse and the 0.## formats use a dot, so "wait 0.5" reads
		// the same on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Options come in name-value pairs; a last name with no value after it is skipped.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
			if (args[i] == "--screen") {
				var size = args[i + 1].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
		}
		Scenes.Register();
		SceneManager.LoadScene("TitleLayer");
		// LoadScene only takes effect at the next frame, so this frame builds the title scene and
		// runs its Awake and Start before the first command.
		Engine.Frame();
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) {
			// An empty line gives no words, so w[0] throws IndexOutOfRangeException and the usage
			// line is printed.
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				Run(w);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("usage: wait S | send OBJECT METHOD [INT] | tap OBJECT | back | show");
			}
		}
	}

	static void Run(string[] w)
	{
		switch (w[0]) {
		case "wait":
			// Seconds become whole frames: 0.5 / (1/60) rounds to 30 frames; the loop stops early
			// once the game quits.
			for (int n = (int)Math.Round(float.Parse(w[1]) / Engine.deltaTime); n > 0 && !Application.quitting; n--) Engine.Frame();
			break;
		case "send":
			// Extra words are parsed as ints and their types choose the overload, so "send X M 3"
			// looks for a public M(int).
			var args = w.Skip(3).Select(a => (object)int.Parse(a)).ToArray();
			var methods = GameObject.Find(w[1])?.GetComponents<MonoBehaviour>()
				.Select(b => (b, m: b.GetType().GetMethod(w[2], args.Select(a => a.GetType()).ToArray())))
				.Where(t => t.m != null).ToList();
			if (methods == null || methods.Count == 0) Console.WriteLine("no " + w[2] + " on an active " + w[1]);
			else foreach (var (b, m) in methods) Engine.Invoke(() => m.Invoke(b, args));
			break;
		case "tap":
			var button = GameObject.Find(w[1])?.GetComponent<Button>();
			if (button == null) Console.WriteLine("no active button " + w[1]);
			else button.onClick.Invoke();
			break;
		case "back":
			// Frame clears the key at its end, so Update sees Escape during exactly one frame.
			Input.Press(KeyCode.Escape);
			Engine.Frame();
			break;
		case "show":
			foreach (var o in Engine.Roots) Show(o.transform, "");
			break;
		default:
			throw new FormatException();
		}
	}

	/// <summary>One line an object: what it shows, then its children indented.</summary>
	static void Show(Transform t, string indent)
	{
		var o = t.gameObject;
		var line = $"{indent}{o.name}{(o.activeSelf ? "" : " (inactive)")} pos ({t.position.x:0.##}, {t.position.y:0.##})";
		if (o.tag != "Untagged") line += " tag " + o.tag;
		foreach (var c in o.GetComponents<Component>()) {
			line += c switch {
				Camera cam => $" size {cam.orthographicSize:0.##} rect ({cam.rect.x:0.###}, {cam.rect.y:0.###}, {cam.rect.width:0.###}, {cam.rect.height:0.###})",
				Image image when image.sprite != null => " sprite " + image.sprite.name,
				RawImage raw when raw.texture != null => " texture " + raw.texture.name,
				Text text => $" text \"{text.text}\"",
				Rigidbody2D body when body.rotation != 0 => $" rot {body.rotation:0.#}",
				_ => ""
			};
			if (c is Graphic g && g.alpha != 1) line += $" alpha {g.alpha:0.##}";
		}
		Console.WriteLine(line);
		foreach (Transform child in t) Show(child, indent + "  ");
	}
}
