/*
 * Shared helpers start the game into a captured writer, run typed commands and look up scene
 * objects; one test checks that Play reaches the game level.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	// Starts the game through the example's levels and input loop, then does the typed lines.
	public static StringWriter Play(params string[] lines)
	{
		var output = new StringWriter();
		Host.Begin(output);
		foreach (var line in lines)
			Host.Do(line);
		return output;
	}

	public static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Throws if no object with that name is found, because GetComponent is then called on null.
	/// </summary>
	public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void PlayBringsUpTheGameLevelAndTheRunnerScores()
	{
		var output = Play("tap Play", "wait 3");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("== ArcharRun", output.ToString());
		// After three seconds of waiting, spinScene has moved past z 40 and the score label shows
		// a positive number.
		Assert.True(GameObject.Find("spinScene").transform.position.z > 40);
		Assert.True(int.Parse(Find<UILabel>("Scorelable").text) > 0);
	}
}
