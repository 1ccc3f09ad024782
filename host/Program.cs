using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds scene "New1", runs the loop in real time and takes taps from standard input.
/// "Type.Method args" calls that public method on the live object of that type ("Type#2.Method"
/// on the third one; a value it returns is printed, e.g. "cChessBoard.get_Position"), "?" prints
/// the texts on screen, "back" presses the back key, "quit" ends.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 30f;

	public static void Main()
	{
		var lines = new BlockingCollection<string>();
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true }.Start();

		GameScene.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(GameScene.Name);
		var clock = System.Diagnostics.Stopwatch.StartNew();
		long frames = 0;
		while (!Application.isQuitting)
		{
			while (lines.TryTake(out string line))
			{
				if (line.Trim() == "quit") return;
				Console.WriteLine(Tap(line.Trim()));
			}
			Loop.Step(FrameTime);
			frames++;
			int wait = (int)(frames * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
	}

	/// <summary>Runs one command and returns what it printed.</summary>
	public static string Tap(string line)
	{
		if (line.Length == 0) return "";
		if (line == "?") return string.Join("\n", ScreenTexts());
		if (line == "back") { Input.PressKey(KeyCode.Escape); return "> back"; }

		string[] parts = line.Split(' ', 2);
		int dot = parts[0].LastIndexOf('.');
		if (dot < 0) return "? Type.Method [args]";
		string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1);
		int index = 0;
		int hash = typeName.IndexOf('#');
		if (hash >= 0) { index = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }

		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
		if (type == null) return "no type " + typeName;
		UnityEngine.Object[] live = UnityEngine.Object.FindObjectsOfType(type);
		if (index >= live.Length) return "no live " + typeName + " #" + index;
		string[] args = parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null) return "no method " + methodName + " with " + args.Length + " args";
		object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		object result;
		try { result = method.Invoke(live[index], values); }
		catch (TargetInvocationException e) { return e.InnerException.GetType().Name + ": " + e.InnerException.Message; }
		return "> " + line + (result != null ? " = " + result : "");
	}

	static object Convert(string value, Type type) =>
		type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

	/// <summary>The text of every active Text object, as the screen would show it.</summary>
	public static string[] ScreenTexts() =>
		UnityEngine.Object.FindObjectsOfType<Text>()
			.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
			.Select(t => t.gameObject.name + ": " + t.text).ToArray();
}
