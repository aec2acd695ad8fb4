using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scenes of the start command's host from the menu, with stored values and a
/// player log of its own, signed out of both services.
/// </summary>
public abstract class Run : IDisposable
{
	private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	private readonly StringWriter log = new StringWriter();

	protected Run()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		Console.SetError(log);
		GooglePlayGames.PlayGamesPlatform.Instance?.SignOut();
		FB.Logout();
		Host.Start();
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Do(command);
		}
	}

	protected int Logged(string text)
	{
		return log.ToString().Split('\n').Count(l => l.Contains(text));
	}

	protected static T Get<T>(string name)
	{
		return Engine.objects.Last(g => g.name == name).GetComponent<T>();
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name);
	}

	protected static void StartRun(string character = "w4")
	{
		Do("call CharacterKeeper SelectCharacter " + character, "call CharacterKeeper StartGame", "wait 1.1");
	}

	protected static Character Player
	{
		get { return GameObject.Find("Character")?.GetComponent<Character>(); }
	}

	protected static string Score
	{
		get { return Get<Text>("Score In Game").text; }
	}
}
