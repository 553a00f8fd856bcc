using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the start in a folder of its own, as `dotnet run` would: each launch loads the game's
/// assembly anew, so the scripts' static state starts fresh and only PlayerPrefs.txt is kept.
/// </summary>
static class Igra
{
	public static Assembly game;

	/// <summary>A new folder, with the stored PlayerPrefs lines given, if any.</summary>
	public static string Folder(params string[] prefs)
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
		return folder;
	}

	public static string Prefs(string folder) => File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));

	public static string Launch(string folder, params object[] input) => Launch(new string[0], folder, input);

	/// <summary>Input holds typed lines and, between them, actions on the running game.</summary>
	public static string Launch(string[] args, string folder, params object[] input)
	{
		game = new AssemblyLoadContext(null).LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "MathGame.dll"));
		StringWriter output = new StringWriter();
		Directory.SetCurrentDirectory(folder);
		Console.SetIn(new Typed { lines = new Queue<object>(input) });
		Console.SetOut(output);
		game.EntryPoint.Invoke(null, new object[] { args });
		return output.ToString();
	}

	public static object Static(string type, string field) => game.GetType(type).GetField(field).GetValue(null);

	class Typed : TextReader
	{
		public Queue<object> lines;

		public override string ReadLine()
		{
			while (lines.Count > 0 && lines.Peek() is Action action)
			{
				lines.Dequeue();
				action();
			}
			return lines.Count > 0 ? (string)lines.Dequeue() : null;
		}
	}
}
