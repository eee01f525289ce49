// The game's host: starts at Splash (or --scene NAME) and reads commands from standard input, one a
// line: frames N, click X Y, drag X1 Y1 X2 Y2, key NAME, screen, objects, quit. End of input quits.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Reset("PlayerPrefs.txt");
		Scenes.Register();
		string scene = "Splash";
		for (int i = 0; i + 1 < args.Length; i += 2)
			switch (args[i])
			{
				case "--scene":
					scene = args[i + 1];
					break;
				case "--size":
					string[] size = args[i + 1].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				case "--platform":
					Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
					break;
			}
		Host.Load(scene);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (!Host.quit)
			Application.Quit();
	}

	static void Run(string[] words)
	{
		if (words.Length == 0)
			return;
		float[] n = words.Skip(1).Select(w => float.TryParse(w, out float f) ? f : 0).ToArray();
		switch (words[0])
		{
			case "frames":
				Host.Frames((int)n[0]);
				break;
			case "click":
				Host.Click(n[0], n[1]);
				break;
			case "drag":
				Host.Drag(n[0], n[1], n[2], n[3]);
				break;
			case "key":
				Host.Key(Enum.Parse<KeyCode>(words[1]));
				break;
			case "screen":
				foreach (GUIControl c in Host.Controls())
					Console.WriteLine(c);
				break;
			case "objects":
				foreach (GameObject g in Host.Objects())
					Console.WriteLine(g.name + " tag=" + g.tag + " pos=" + g.transform.position + " [" + string.Join(", ", g.GetComponents(typeof(Component)).Skip(1).Select(c => c.GetType().Name)) + "]");
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("Unknown command " + words[0]);
				break;
		}
	}
}
