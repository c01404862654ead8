using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// One run of the start in example/, driven by its own input lines, with the printed output captured.
public sealed class Play : IDisposable
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "racing-tests-playerprefs.txt");
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly Host Host;

	/// A fresh run has no records; otherwise the last run's records file stays.
	public Play(bool fresh = true)
	{
		if (fresh)
			File.Delete(Prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
		Console.SetOut(output);
		Host = Host.Load();
		UnityEngine.Random.seed = 3;
	}

	public string All { get { return output.ToString(); } }

	/// Runs the lines and returns what they printed.
	public string Do(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines)
			Host.Do(line);
		return All.Substring(start);
	}

	public string Screen()
	{
		return Do("screen");
	}

	/// The number a shown label or panel line carries, e.g. Number(screen, "label Speed: ").
	public static float Number(string screen, string prefix)
	{
		Match m = Regex.Match(screen, Regex.Escape(prefix) + @"(-?[\d.]+)");
		Assert.True(m.Success, prefix + " not shown in\n" + screen);
		return float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// Runs frames one at a time until the screen shows the text, at most max frames.
	public string FramesUntil(string text, int max, bool touch = true)
	{
		for (int i = 0; i < max; i++)
		{
			string screen = Do(touch ? "frames 1 touch" : "frames 1", "screen");
			if (screen.Contains(text))
				return screen;
		}
		throw new Exception(text + " not shown within " + max + " frames");
	}

	/// A run that starts from these records, "Key\tvalue" each.
	public static Play WithRecords(params string[] records)
	{
		File.WriteAllLines(Prefs, records);
		return new Play(false);
	}

	public void Dispose()
	{
		Host.End();
		Console.SetOut(console);
		Assert.DoesNotContain("Exception", All);
	}
}
