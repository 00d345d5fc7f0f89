// Test helper: starts the example host on a fresh save folder. Test classes run one at a time,
// because the engine stand-in is static.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string NewSave()
	{
		return Path.Combine(Path.GetTempPath(), "zgame-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>Starts the scene; with no save folder given, on a new empty one.</summary>
	public static string Start(string scene, string save = null)
	{
		save = save ?? NewSave();
		Debug.quiet = true;
		Host.Start(scene, save);
		return save;
	}
}
