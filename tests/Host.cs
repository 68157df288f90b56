using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>The program as a user starts it: host.dll in its own working folder, fed commands.</summary>
sealed class Host : IDisposable
{
	readonly Process process;
	public readonly List<string> Lines = new List<string>();

	public Host(string args = "", string prefs = null, string webBase = null)
	{
		var dir = Directory.CreateTempSubdirectory("hammer").FullName;
		if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + " " + args) {
			WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true,
		};
		start.Environment["WEB_BASE_URL"] = webBase;
		process = Process.Start(start);
		// A session that hangs ends, and its reads come to the end of the output.
		Task.Delay(TimeSpan.FromMinutes(1)).ContinueWith(_ => { try { process.Kill(); } catch (Exception) { } });
	}

	public void Send(string commands) { process.StandardInput.Write(commands.Replace(";", "\n") + "\n"); }

	/// <summary>Reads the program's output up to the first line that matches.</summary>
	public string ReadUntil(Func<string, bool> match)
	{
		for (string line; (line = process.StandardOutput.ReadLine()) != null;) {
			Lines.Add(line);
			if (match(line)) return line;
		}
		return null;
	}

	/// <summary>Ends the input and returns all that the program printed.</summary>
	public List<string> Finish()
	{
		process.StandardInput.Close();
		ReadUntil(_ => false);
		process.WaitForExit();
		return Lines;
	}

	public static List<string> Run(string commands, string args = "", string prefs = null, string webBase = null)
	{
		using var host = new Host(args, prefs, webBase);
		host.Send(commands);
		return host.Finish();
	}

	public void Dispose() { process.Dispose(); }
}
