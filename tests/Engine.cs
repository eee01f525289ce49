using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Engine state is static: each test starts it afresh with its own PlayerPrefs file.
public abstract class EngineTest
{
	protected EngineTest()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
		Host.Reset(prefs);
	}
}
