// The start: builds a scene, then reads commands from standard input, one a line, runs frames for
// each and prints what the scripts and the stand-ins write.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.f_Register();
		// The scene name comes from the first argument and defaults to "intro". It must be one of
		// the names registered on the line above.
		Engine.Load(args.Length > 0 ? args[0] : "intro");
		string ls_line;
		while ((ls_line = Console.ReadLine()) != null)
		{
			// Each command is echoed with "> " so the output shows it ahead of whatever the frames
			// it runs print.
			Console.WriteLine("> " + ls_line);
			if (!f_Command(ls_line))
				break;
		}
	}

	/// <summary>
	/// Runs one typed command; false when it is quit.
	/// </summary>
	public static bool f_Command(string line)
	{
		// Empty entries are dropped, so repeated spaces do no harm. A blank or all-space line is
		// skipped without a message.
		string[] la_words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (la_words.Length == 0)
			return true;
		float lf_x, lf_y;
		switch (la_words[0])
		{
			case "quit":
				return false;
			case "look":
				f_Look();
				return true;
			case "wait":
				// The invariant culture makes "0.5" parse the same on any machine locale. A
				// missing or extra argument falls out of the switch to the usage line.
				if (la_words.Length == 2 && float.TryParse(la_words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lf_x))
				{
					Engine.Run(lf_x);
					return true;
				}
				break;
			case "key":
				// Only the exact text "key escape" (after trimming) is accepted. Any other key
				// ends in the usage line.
				if (line.Trim() == "key escape")
				{
					Engine.Key(KeyCode.Escape);
					return true;
				}
				break;
			case "tap":
				// Two numbers are read as screen coordinates. Anything else after "tap" is read as
				// a name or a shown text, so "tap 5" looks for an object named "5".
				if (la_words.Length == 3 && float.TryParse(la_words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lf_x) && float.TryParse(la_words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out lf_y))
				{
					f_Tap(new Vector2(lf_x, lf_y));
					return true;
				}
				if (la_words.Length > 1)
				{
					// Substring(4) drops "tap" and one space, and the second Trim drops any
					// further spaces. For example, "tap  Tap to skip" looks up "Tap to skip". When
					// nothing is found, f_Find has already printed why, and the command still
					// counts as handled.
					GameObject lh_target = f_Find(line.Trim().Substring(4).Trim());
					if (lh_target != null)
						f_Tap(f_Screen(lh_target));
					return true;
				}
				break;
			case "swipe":
				// The words between the command and the direction form the name, so names may
				// contain spaces. The swipe is a press on the object followed by a release 100
				// pixels away. For example, "swipe bandit left" from (550, 50) releases at (450,
				// 50). No frame is run between the two.
				if (la_words.Length >= 3 && "up down left right".Contains(la_words[la_words.Length - 1]))
				{
					string ls_way = la_words[la_words.Length - 1];
					GameObject lh_target = f_Find(string.Join(" ", la_words, 1, la_words.Length - 2));
					if (lh_target != null)
					{
						Vector2 lv_from = f_Screen(lh_target);
						Engine.Press(lv_from);
						Engine.Release(new Vector2(lv_from.x + (ls_way == "right" ? 100 : ls_way == "left" ? -100 : 0), lv_from.y + (ls_way == "up" ? 100 : ls_way == "down" ? -100 : 0)));
					}
					return true;
				}
				break;
			case "send":
				if (la_words.Length >= 3)
				{
					GameObject lh_target = f_Find(string.Join(" ", la_words, 1, la_words.Length - 2));
					// When the target is found, Engine.Step is called whether or not some script
					// had the method.
					if (lh_target != null && !Engine.Send(lh_target, la_words[la_words.Length - 1]))
						Console.WriteLine("no script on " + lh_target.name + " has " + la_words[la_words.Length - 1]);
					if (lh_target != null)
						Engine.Step();
					return true;
				}
				break;
		}
		// Known commands with malformed arguments also reach this line.
		Console.WriteLine("unknown command: " + line.Trim() + " (tap NAME|X Y, swipe NAME up|down|left|right, key escape, wait SECONDS, send NAME METHOD, look, quit)");
		return true;
	}

	/// <summary>
	/// Press and release happen at the same point, with no frame between them.
	/// </summary>
	static void f_Tap(Vector2 screen)
	{
		Engine.Press(screen);
		Engine.Release(screen);
	}

	/// <summary>
	/// With the cameras built in Scenes (at (0, 100), size 110, 1100 pixels high, so 0.2 world
	/// units a pixel), an object at world (0, 0) maps to screen (550, 50).
	/// </summary>
	static Vector2 f_Screen(GameObject target)
	{
		return Camera.main.WorldToScreenPoint(target.transform.position);
	}

	/// <summary>
	/// The first active object of that name, else the first that shows that text.
	/// </summary>
	static GameObject f_Find(string name)
	{
		// Names are searched in a full pass before texts, so a name match later in the list beats
		// a text match earlier.
		foreach (GameObject g in Engine.objects)
			if (g.name == name)
				return g;
		foreach (GameObject g in Engine.objects)
			if (g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == name)
				return g;
		Console.WriteLine("nothing active is named or shows '" + name + "'");
		return null;
	}

	/// <summary>
	/// A line per visible object: active, with an enabled renderer or a TextMesh.
	/// </summary>
	static void f_Look()
	{
		foreach (GameObject g in Engine.objects)
		{
			Renderer lc_renderer = g.GetComponent<Renderer>();
			TextMesh lc_text = g.GetComponent<TextMesh>();
			if (lc_text == null && (lc_renderer == null || !lc_renderer.enabled))
				continue;
			Vector3 lv_screen = Camera.main.WorldToScreenPoint(g.transform.position);
			// Screen coordinates are rounded to whole pixels.
			string ls_line = string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0}, {2:0})", g.name, lv_screen.x, lv_screen.y);
			if (lc_text != null)
				ls_line += " \"" + lc_text.text + "\"";
			SpriteRenderer lc_sprite = lc_renderer as SpriteRenderer;
			if (lc_sprite != null && lc_sprite.sprite != null)
				ls_line += " [" + lc_sprite.sprite.name + "]";
			// The x scale is printed only when it is not 1. For example, a sprite flipped with -1
			// shows "x-scale -1".
			if (g.transform.localScale.x != 1)
				ls_line += string.Format(CultureInfo.InvariantCulture, " x-scale {0:0.##}", g.transform.localScale.x);
			Console.WriteLine(ls_line);
		}
	}
}
