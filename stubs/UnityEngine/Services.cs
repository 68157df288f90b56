// Stand-in for Unity's services (not Unity's code): log, application, screen, input, saved
// preferences, resources, audio, camera and particles. Each effect is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString()); }
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>Set by the host's --platform option.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;
		public static int targetFrameRate { get; set; }
		public static bool quitting { get; private set; }

		public static void OpenURL(string url) { Engine.Print("open " + url); }

		public static void Quit() { Engine.Print("quit"); quitting = true; }
	}

	public static class Screen
	{
		/// <summary>Set by the host's --screen option.</summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static KeyCode? key;

		/// <summary>Holds a key down for the next frame.</summary>
		public static void Press(KeyCode k) { key = k; }

		public static bool GetKeyDown(KeyCode k) => key == k;
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() =>
			System.IO.File.Exists(File)
				? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
				: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value;
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>The clips in Resources/PATH beside the program, named by file name.</summary>
		public static Object[] LoadAll(string path) =>
			Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).OrderBy(f => f)
				.Select(f => (Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) { Engine.Print("sound " + clip.name); }
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>A coroutine that yields one waits for its task.</summary>
	public class AsyncOperation
	{
		internal Task task;
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Texture texture { get; }
		public Sprite(string name, Texture texture = null) { this.name = name; this.texture = texture; }
	}
}
