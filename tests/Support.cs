using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Garrotia.Interfaces;
using Xunit;

// Windows Forms under Mono wants one thread, and the player's state and the licence folder are
// process-wide environment variables: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
	static Support()
	{
		// Keep the licence the tests save out of the user's own folder.
		string config = Path.Combine(Path.GetTempPath(), "garrotia-tests-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
	}

	public static TordeVo.LicenseController NewLicenseController()
	{
		return new TordeVo.LicenseController();
	}

	/// <summary>Points the iTunes stand-in at a new file holding these lines.</summary>
	public static string PlayerPlaying(params string[] lines)
	{
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, lines);
		Environment.SetEnvironmentVariable("ITUNES_NOW_PLAYING", file);
		return file;
	}

	public static object Field(object owner, string name)
	{
		return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	/// <summary>Calls a private method, such as a menu item's handler, as the program does.</summary>
	public static void Call(object owner, string name, params object[] args)
	{
		owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
	}

	public static T Find<T>(Control parent, string name) where T : Control
	{
		return (T) parent.Controls.Find(name, true)[0];
	}
}

/// <summary>A plug-in with a name of its own, for lists of several plug-ins.</summary>
class FakePlugin : OLIPlugin
{
	public FakePlugin(string name, bool active) { Name = name; Active = active; }
	public DateTime Date { get { return DateTime.Now; } }
	public string Name { get; private set; }
	public string Title { get { return ""; } }
	public string Type { get { return ""; } }
	public string Url { get { return "http://" + Name + ".example/page"; } }
	public string Subtitle { get { return ""; } }
	public string To { get { return ""; } }
	public string From { get { return ""; } }
	public string Path { get { return ""; } }
	public string Application { get { return ""; } }
	public string Content { get { return ""; } }
	public string Version { get { return ""; } }
	public string Description { get { return ""; } }
	public Bitmap Image { get { return null; } }
	public Color Color { get { return Color.Red; } }
	public bool Active { get; set; }
	public bool Execute() { return true; }
}
