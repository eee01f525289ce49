using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Engine state is static: each test starts it afresh with its own PlayerPrefs file and the
// Player's scene list, and reads what was printed.
public abstract class EngineTest
{
	protected readonly StringWriter output = new StringWriter();

	protected EngineTest()
	{
		Host.Reset(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Console.SetOut(output);
		Screen.width = 1024;
		Screen.height = 768;
		Screen.fullScreen = true;
		GUIScript.isMain = true;
		GUIScript.isLevel = GUIScript.isOptions = false;
		GUIScript.activeSet = GUIScript.nextSet = 0;
		SettingsManager.isSound = 1;
		Scenes.Register();
	}

	protected static GUIControl Drawn(string texture) { return Host.Controls().FirstOrDefault(c => c.texture == texture); }

	protected static void Click(GUIControl control) { Host.Click(control.rect.x + control.rect.width / 2, control.rect.y + control.rect.height / 2); }
}
