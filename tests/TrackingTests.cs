using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Garrotia;
using TordeVo;
using Xunit;

public class TrackingTests
{
	static void poll(MainWindow window)
	{
		typeof(MainWindow).GetMethod("pollPlugins", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
	}

	static ArrayList events(MainWindow window)
	{
		return (ArrayList) typeof(MainWindow).GetField("m_events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
	}

	[Fact]
	public void MainWindowTurnsTracksIntoEventsOfTheITunesSource()
	{
		string file = Support.PlayerPlaying("Song A", "Artist", "Album");
		using (MainWindow window = new MainWindow())
		{
			ArrayList logged = events(window);
			Assert.Single(logged);
			EventHeader first = (EventHeader) logged[0];
			Assert.Equal("iTunes", first.Name);
			Assert.Equal("Song A", first.Title);

			System.Threading.Thread.Sleep(20);
			poll(window);
			Assert.Single(logged);
			Assert.True(first.EndDate > first.Date);

			File.WriteAllLines(file, new string[] { "Song B", "Artist", "Album" });
			poll(window);
			Assert.Equal(2, logged.Count);
			Assert.Equal("Song B", ((EventHeader) logged[1]).Title);
			Assert.NotEqual(first.Uid, ((EventHeader) logged[1]).Uid);

			File.Delete(file);
			poll(window);
			Assert.Equal(2, logged.Count);
		}
	}

	[Fact]
	public void ITunesPluginReadsTheCurrentTrack()
	{
		iTunesPlugin.OLPlugin plugin = new iTunesPlugin.OLPlugin();
		string file = Support.PlayerPlaying("Title", "Artist", "Album");
		Assert.True(plugin.Execute());
		Assert.Equal("Title", plugin.Title);
		Assert.Equal("Artist", plugin.From);
		Assert.Equal("Album", plugin.Subtitle);

		File.WriteAllText(file, "");
		Assert.False(plugin.Execute());

		File.Delete(file);
		Assert.False(plugin.Execute());
	}
}
