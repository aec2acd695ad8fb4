// The host program (Unity is not here): loads the menu, steps frames at 60 per second and turns
// typed commands into taps, button handlers and the contacts physics would report. README.md lists
// the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host turns each console line into one change to Engine's input or one message to a script, steps
/// the frame loop, and prints the result of State, so every reply shows what the scripts did with
/// the command.
/// </summary>
public static class Host
{
	/// <summary>
	/// One frame is 1/60 s, so "wait 0.5" runs Math.Round(0.5 / Frame) = 30 steps and "wait 1" runs
	/// 60.
	/// </summary>
	private const float Frame = 1f / 60;

	/// <summary>
	/// The loop ends when Application.Quit has set Engine.quit or input runs out; blank lines are
	/// skipped, so Do never sees an empty word list.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.WriteLine(State());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
				try
				{
					Console.WriteLine(Do(line));
				}
				catch (Exception e)
				{
					// Calls made through reflection wrap a script's exception in an outer one, so
					// the inner message is the useful one; parse errors and missing words also
					// land here.
					Console.WriteLine("error: " + (e.InnerException ?? e).Message);
				}
			}
		}
	}

	/// <summary>
	/// Reset must come first because it clears the object list that Load fills; Load(0) builds the
	/// menu and sends Awake, and this first Step sends Start, so the first printed state is after
	/// Start.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Load(0);
		Engine.Step(Frame);
	}

	public static void Frames(float seconds)
	{
		// The bound is recomputed on each pass but does not change; 0.01 s rounds 0.6 up to one
		// frame, and zero or negative seconds run none.
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
		{
			Engine.Step(Frame);
		}
	}

	/// <summary>
	/// Runs one command and then one frame, and returns the state.
	/// </summary>
	public static string Do(string command)
	{
		// argument is every word after the first, joined by single spaces, or null when there is
		// only the command word.
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
		// Looked up before the switch, so in the menu scene this is null and catch or bounce fail
		// inside Segment.
		GameObject character = GameObject.Find("Character");
		switch (words[0])
		{
			case "call":
				// Needs at least a type and a method word; the remaining words become the method's
				// arguments.
				Call(words[1], words[2], words.Skip(3).ToArray());
				break;
			case "slider":
				// "slider Sound 0.5" sets the value of the last object named "Sound Slider".
				Engine.objects.Last(g => g.name == words[1] + " Slider").GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
				break;
			case "tap":
				// The touch begins in one frame and ends in the next, so a script reading
				// Input.GetTouch sees each phase in its own Update; Do then steps a third frame
				// after this case breaks.
				Engine.pointerOverUI = argument == "ui";
				Engine.touches.Add(new Touch { phase = TouchPhase.Began });
				Engine.Step(Frame);
				// Touch is a struct, so the list entry is replaced rather than having its phase
				// changed.
				Engine.touches[0] = new Touch { phase = TouchPhase.Ended };
				Engine.Step(Frame);
				Engine.touches.Clear();
				Engine.pointerOverUI = false;
				break;
			case "escape":
				// The key is down for exactly one frame, then cleared so GetKeyDown is not true
				// again.
				Engine.keysDown.Add(KeyCode.Escape);
				Engine.Step(Frame);
				Engine.keysDown.Clear();
				break;
			case "wait":
				Frames(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "catch":
				// Segment 12 is the lowest of the 13 built per rope; with no argument the rope to
				// the right of the held one is used.
				Engine.Send(character, "OnTriggerEnter2D", Segment(character, argument, 12).GetComponent<Collider2D>());
				break;
			case "bounce":
				// Segment 10 is the first of the three segments the rope moves (ropeSegmentsToMove
				// skips ten).
				Engine.Send(character, "OnCollisionEnter2D", new Collision2D { transform = Segment(character, argument, 10) });
				break;
			case "ground":
				// The first object whose name contains "down" stands for the ground; First throws
				// if there is none.
				Engine.Send(character, "OnCollisionEnter2D", new Collision2D { transform = Engine.objects.First(g => g.name.Contains("down")).transform });
				break;
			case "leave":
				Engine.Send(character, "OnCollisionExit2D", new Collision2D { transform = Engine.objects.First(g => g.name.Contains("down")).transform });
				break;
			case "bonus":
				Engine.Send(character, "OnTriggerEnter2D", GameObject.Find("Bonus").GetComponent<Collider2D>());
				break;
			case "state":
				// Only "state" and unknown words return without stepping a frame.
				return State();
			default:
				return "unknown command: " + words[0];
		}
		// The extra frame lets Start and Update react to the message before the state is read.
		Engine.Step(Frame);
		return State();
	}

	/// <summary>
	/// Calls a public method, as a button's OnClick does, on the instance the current scene built.
	/// </summary>
	private static void Call(string typeName, string methodName, string[] arguments)
	{
		// The type is looked up by full name in the assembly that holds Game; an unknown name
		// gives null and the next line throws.
		Type type = typeof(Game).Assembly.GetType(typeName);
		MethodInfo method = type.GetMethod(methodName);
		// Only an exact type match counts, and the last one in the list wins; Last throws if the
		// scene has none.
		object target = method.IsStatic ? null : UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Last(b => b.GetType() == type);
		// Each word is converted to its parameter type with the invariant culture, so "1.5"
		// becomes a float; too few words throw, extra words are ignored.
		object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		method.Invoke(target, values);
	}

	/// <summary>
	/// A segment of the named rope, or of the next rope to the right of the one held.
	/// </summary>
	private static Transform Segment(GameObject character, string ropeName, int index)
	{
		// The held rope is read even when a rope name is given, but it is only used without one.
		Rope held = character.GetComponent<Character>().attachedRope;
		Rope rope = ropeName != null ? GameObject.Find(ropeName).GetComponent<Rope>() : held.NextRope(held.gameObject).GetComponent<Rope>();
		return rope.ropeSegments[index].transform;
	}

	public static string State()
	{
		// The last object with exactly that name wins, and "-" stands for a missing label.
		string Shown(string name)
		{
			GameObject g = Engine.objects.LastOrDefault(o => o.name == name);
			return g ? g.GetComponent<Text>().text : "-";
		}
		string state = "scene " + Application.loadedLevelName;
		// Game details are only gathered in scene 1.
		if (Application.loadedLevel == 1)
		{
			// The label name with two spaces matches the one Scenes gives the best score label.
			state += string.Format(CultureInfo.InvariantCulture, " | state {0} | level {1} | time {2:0.0} | score {3} | bonus {4} | best label {5}",
				Game.gameState, Game.level, Game.gameTime, Shown("Score In Game"), Shown("Bonus Number In Game"), GameObject.Find("Best  Score Text") ? "shown" : "hidden");
			state += "\ncamera x " + GameObject.Find("Main Camera").transform.position.x.ToString("0.00", CultureInfo.InvariantCulture);
			GameObject character = GameObject.Find("Character");
			if (character)
			{
				Rigidbody2D body = character.GetComponent<Rigidbody2D>();
				state += " | character " + character.transform.position + " velocity " + body.velocity + " kinematic " + body.isKinematic
					+ " sprite " + character.GetComponent<Character>().spriteRenderer.sprite;
				// Index 12 is the lowest segment; a character holding no rope makes this throw.
				RopeSegment lowest = character.GetComponent<Character>().attachedRope.ropeSegments[12];
				state += string.Format(CultureInfo.InvariantCulture, "\nheld rope {0}: lowest segment swings {1:0.0} degrees at {2:0.00}", lowest.rope.name, lowest.amplitude, lowest.freq);
			}
			state += "\nropes x " + string.Join(" ", GameObject.FindGameObjectsWithTag("rope").Select(r => r.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)));
		}
		else
		{
			state += " | bonus " + Shown("Bonus");
		}
		state += "\nsign-in labels: Play Games " + Shown("GP Sign In") + " | Facebook " + Shown("FB Sign In");
		state += "\npanels " + string.Join(", ", Engine.objects.Where(g => g.name.EndsWith("Panel") && g.activeInHierarchy).Select(g => g.name));
		// The prefs file is read directly, and each tab becomes '=', so the line "score\t12" shows
		// as score=12.
		string[] stored = File.Exists(PlayerPrefs.Path) ? File.ReadAllLines(PlayerPrefs.Path) : new string[0];
		return state + "\nstored " + string.Join(", ", stored.Select(l => l.Replace('\t', '=')));
	}
}
