using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's scenes and typed commands, with a preferences file of the test's own and the
/// output caught.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected StringWriter m_out = new StringWriter();
	TextWriter m_console = Console.Out;

	protected GameTest()
	{
		Engine.prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Time.timeScale = 1;
		AudioListener.volume = 1;
		UnityEngine.Random.InitState(1);
		Console.SetOut(m_out);
		Scenes.f_Register();
	}

	protected void f_Type(params string[] lines)
	{
		foreach (string l in lines)
			Program.f_Command(l);
	}

	/// <summary>
	/// From the intro to the base scene's main menu, as a player taps through it.
	/// </summary>
	protected void f_Base()
	{
		Engine.Load("intro");
		f_Type("tap intro_text");
	}

	protected void f_StartLevel(string planet, string branch)
	{
		f_Base();
		f_Type("tap play", "tap " + planet, "wait 1", "tap " + branch);
	}

	/// <summary>
	/// The first active object of that name, or null.
	/// </summary>
	protected static GameObject f_Object(string name)
	{
		return Engine.objects.FirstOrDefault(g => g.name == name);
	}

	protected static C_Panel[] f_Panels()
	{
		return Engine.objects.Where(g => g.name == "panel(Clone)").Select(g => g.GetComponent<C_Panel>()).ToArray();
	}

	protected static string f_Text(string name)
	{
		return f_Object(name).GetComponent<TextMesh>().text;
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
		File.Delete(Engine.prefsPath);
	}
}
