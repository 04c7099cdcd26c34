using System;
using System.IO;
using Xunit;

// The stand-ins hold static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Drives the example host as its command does, and returns what it printed.
static class Play
{
	public static string Scene (string scene, params string[] lines)
	{
		Host.Load (scene);
		return Lines (lines);
	}

	public static string Lines (params string[] lines)
	{
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		foreach (string line in lines) {
			if (!Host.Step (line))
				break;
		}
		return output.ToString ();
	}
}
