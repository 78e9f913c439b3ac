using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty save folder of its own process.</summary>
public abstract class Fresh
{
	protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected Fresh()
	{
		if (Directory.Exists(dataPath)) {
			Directory.Delete(dataPath, true);
		}
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
	}
}
