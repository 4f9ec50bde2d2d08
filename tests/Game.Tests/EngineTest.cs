using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine world, PlayerPrefs in a file of the test's own, and the
/// printed output kept for reading.
/// </summary>
public abstract class EngineTest : IDisposable {

	protected readonly StringWriter output = new StringWriter();
	private readonly string prefsFile = Path.GetTempFileName();

	protected EngineTest() {
		Engine.Reset();
		File.Delete(prefsFile);
		Engine.PlayerPrefsFile = prefsFile;
		Engine.Output = output;
	}

	public void Dispose() {
		Engine.Reset();
		File.Delete(prefsFile);
	}
}
