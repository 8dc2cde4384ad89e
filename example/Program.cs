// The start: does the host's part. It sets the device up from the options, loads build scene 0, then
// reads commands, one a line, from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The build's inspector values and the device the game runs on.</summary>
public sealed class Options
{
	public bool Lite, Free, Cheat, Editor, Offline;
	/// <summary>
	/// Defaults used when --screen is not given; a --screen value replaces both.
	/// </summary>
	public int Width = 480, Height = 800;

	/// <summary>
	/// Each argument must match a flag exactly, case included; flags may repeat and come in any
	/// order. An unknown argument or a malformed --screen value throws FormatException, which Main
	/// turns into exit code 2.
	/// </summary>
	public static Options Parse(string[] args)
	{
		Options o = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--lite": o.Lite = true; break;
			case "--free": o.Free = true; break;
			case "--cheat": o.Cheat = true; break;
			case "--editor": o.Editor = true; break;
			case "--offline": o.Offline = true; break;
			case "--screen":
				// --screen takes the next argument as its value, so "--screen 480x800" splits into
				// "480" and "800". With nothing after it, the empty array fails the length check
				// below.
				string[] size = i + 1 < args.Length ? args[++i].Split('x') : new string[0];
				// A third part (480x800x2), a non-integer, or a zero or negative size is rejected.
				if (size.Length != 2 || !int.TryParse(size[0], out o.Width) || !int.TryParse(size[1], out o.Height) || o.Width <= 0 || o.Height <= 0)
					throw new FormatException("--screen takes WIDTHxHEIGHT, such as 480x800");
				break;
			default: throw new FormatException("unknown option: " + args[i]);
			}
		}
		return o;
	}
}

public static class Program
{
	/// <summary>
	/// Returns 2 for bad options and 0 when input ends or the game asks to quit. QuitRequested is
	/// checked before each line is read, so a quit raised during one command stops the run before
	/// the next line.
	/// </summary>
	public static int Main(string[] args)
	{
		Options options;
		try { options = Options.Parse(args); }
		catch (FormatException e)
		{
			Console.WriteLine(e.Message);
			return 2;
		}
		Scenes.Start(options);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line);
		return 0;
	}

	/// <summary>Runs one command; a wrong one prints a line that says so.</summary>
	public static void Run(string line)
	{
		// Everything from the first '#' is ignored, so blank and comment-only lines do nothing.
		int hash = line.IndexOf('#');
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
		// "tap   10 20" gives three words.
		string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// ArgumentException is the usage error thrown by the helpers below and is printed bare.
		// Any other exception goes through Host.Print, which also records it in Host.Lines.
		try
		{
			Execute(w);
		}
		catch (ArgumentException e) { Console.WriteLine(e.Message); }
		catch (Exception e) { Host.Print("[exception] " + e.GetType().Name + ": " + e.Message); }
	}

	private static void Execute(string[] w)
	{
		switch (w[0])
		{
		case "load":
			// Arg throws before w[1] is read, so a bare "load" reports the missing argument.
			if (!Host.SceneNames.Contains(Arg(w, 1))) throw new ArgumentException("no scene named " + w[1]);
			Host.Load(w[1]);
			break;
		// Defaults to one frame. The count is parsed as a float and truncated, so "frames 2.9"
		// runs two.
		case "frames": Host.Frame(w.Length > 1 ? (int)Number(w, 1) : 1); break;
		// A tap spans two frames: the press is visible during one and the release during the next.
		case "tap":
			Host.Press(Number(w, 1), Number(w, 2));
			Host.Frame();
			Host.Release();
			Host.Frame();
			break;
		case "press": Host.Press(Number(w, 1), Number(w, 2)); break;
		case "move": Host.Move(Number(w, 1), Number(w, 2)); break;
		case "release": Host.Release(); break;
		// The key is down for exactly one frame. The release is not followed by a frame, so the
		// next frame is the first to see it up.
		case "key":
			Host.KeyDown(Key(w));
			Host.Frame();
			Host.KeyUp(Key(w));
			break;
		case "hold": Host.KeyDown(Key(w)); break;
		case "lift": Host.KeyUp(Key(w)); break;
		case "tilt": Host.Tilt(new Vector3(Number(w, 1), Number(w, 2), Number(w, 3))); break;
		case "enter": Host.Enter(Find(w)); break;
		case "leave": Host.Leave(Find(w)); break;
		case "hit": Host.Hit(Find(w), Number(w, 2)); break;
		case "set": Set(Find(w), Arg(w, 2), Arg(w, 3)); break;
		case "send": Send(Find(w), Arg(w, 2), w.Skip(3).ToArray()); break;
		case "gizmos": Host.Gizmos(); break;
		case "gui": foreach (DrawCall d in Host.Drawn) Console.WriteLine(d); break;
		// Lists only active objects; find also reaches inactive ones.
		case "objects": foreach (GameObject g in Host.Objects.Where(g => g.active)) Console.WriteLine(Describe(g)); break;
		// All words after "find" are rejoined with single spaces, so names containing spaces can
		// be looked up. A name with a double space will not match.
		case "find": Console.WriteLine(Describe(Find(new[] { w[0], string.Join(" ", w.Skip(1)) }))); break;
		case "prefs": foreach (string p in PlayerPrefs.Dump()) Console.WriteLine(p); break;
		default: throw new ArgumentException("unknown command: " + w[0]);
		}
	}

	/// <summary>
	/// The message gives the word's index: "hit Rock1" reports "hit: missing argument 2".
	/// </summary>
	private static string Arg(string[] w, int i)
	{
		if (i >= w.Length) throw new ArgumentException(w[0] + ": missing argument " + i);
		return w[i];
	}

	private static float Number(string[] w, int i)
	{
		// The invariant culture always uses '.' as the decimal point, and NumberStyles.Float also
		// accepts exponents such as 1e3.
		if (!float.TryParse(Arg(w, i), NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			throw new ArgumentException("bad number: " + w[i]);
		return f;
	}

	private static KeyCode Key(string[] w)
	{
		// Names match case-insensitively ("space" gives Space). Enum.TryParse also accepts digits,
		// so IsDefined rejects numbers that name no key.
		if (!Enum.TryParse(Arg(w, 1), true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key))
			throw new ArgumentException("no key named " + w[1]);
		return key;
	}

	private static GameObject Find(string[] w)
	{
		// Inactive objects count too. With duplicate names, the first in the engine's object list
		// wins.
		GameObject g = Host.Objects.FirstOrDefault(o => o.name == Arg(w, 1));
		if (g == null) throw new ArgumentException("no object named " + w[1]);
		return g;
	}

	public static string Describe(GameObject g)
	{
		Transform t = g.transform;
		return g.name + (g.active ? " active" : " inactive") + " position " + t.position + " scale " + t.localScale + " components "
			+ string.Join(",", g.GetComponents<Component>().Select(c => c.GetType().Name));
	}

	/// <summary>As the inspector does: bool, int, float, string, enum, x,y or x,y,z.</summary>
	private static object Parse(string text, Type type)
	{
		// Every comma-separated part is parsed as a float up front, and a part that fails becomes
		// NaN. "1,2,3" gives three numbers and fits only a Vector3; "1,x" clears numbers.
		float[] v = text.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		bool numbers = !v.Any(float.IsNaN);
		// Types are tried in order. A type not listed, or text that does not fit it (such as "1,2"
		// for a float), falls through to the throw.
		if (type == typeof(string)) return text;
		if (type == typeof(bool) && bool.TryParse(text, out bool b)) return b;
		if (type == typeof(int) && int.TryParse(text, out int i)) return i;
		if (type == typeof(float) && numbers && v.Length == 1) return v[0];
		if (type == typeof(Vector3) && numbers && v.Length == 3) return new Vector3(v[0], v[1], v[2]);
		if (type == typeof(Vector2) && numbers && v.Length == 2) return new Vector2(v[0], v[1]);
		if (type.IsEnum && Enum.TryParse(type, text, true, out object e)) return e;
		throw new ArgumentException("bad " + type.Name + ": " + text);
	}

	private static void Set(GameObject g, string field, string value)
	{
		// Components are searched in order, and each one's class is walked up through its base
		// classes. DeclaredOnly on each level is what finds private fields declared in a base
		// class, which GetField on the derived type does not return.
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (Component c in g.GetComponents<Component>())
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, all | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					// Parse throws before SetValue, so a bad value leaves the field unchanged.
					f.SetValue(c, Parse(value, f.FieldType));
					return;
				}
			}
		throw new ArgumentException("no field " + field + " on " + g.name);
	}

	/// <summary>As a SendMessage, or an RPC that the network delivers with its arguments.</summary>
	private static void Send(GameObject g, string method, string[] args)
	{
		// Only MonoBehaviours are searched, in component order. The first whose class has a method
		// of that name takes the call.
		foreach (MonoBehaviour b in g.GetComponents<Component>().OfType<MonoBehaviour>())
		{
			MethodInfo m = Host.FindMethod(b.GetType(), method, args.Length);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			// FindMethod can return a method of that name with a different parameter count. Too
			// many words is an error; missing trailing arguments are filled by Engine.Call with
			// zero or null.
			if (args.Length > ps.Length) throw new ArgumentException(method + " takes " + ps.Length + " arguments");
			object result = Host.Send(b, method, args.Select((a, i) => Parse(a, ps[i].ParameterType)).ToArray());
			// A void method's null result is not printed.
			if (m.ReturnType != typeof(void))
				Console.WriteLine(method + " returned " + result);
			return;
		}
		throw new ArgumentException("no method " + method + " on " + g.name);
	}
}
