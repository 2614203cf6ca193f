using System;
using System.Collections;
using System.IO;
using Garrotia;
using TordeVo;
using Xunit;

public class TrackingTests
{
	static void poll(MainWindow window)
	{
		Support.Call(window, "pollPlugins");
	}

	[Fact]
	public void MainWindowTurnsTracksIntoEventsOfTheITunesSource()
	{
		string file = Support.PlayerPlaying("Song A", "Artist", "Album");
		using (MainWindow window = new MainWindow())
		{
			// The same list object is kept, so later asserts see events that polls add.
			ArrayList logged = (ArrayList) Support.Field(window, "m_events");
			Assert.Single(logged);
			EventHeader first = (EventHeader) logged[0];
			Assert.Equal("iTunes", first.Name);
			Assert.Equal("Song A", first.Title);

			// The pause lets the clock move on, so the extended end time is strictly after the
			// start.
			System.Threading.Thread.Sleep(20);
			poll(window);
			Assert.Single(logged);
			Assert.True(first.EndDate > first.Date);

			File.WriteAllLines(file, new string[] { "Song B", "Artist", "Album" });
			poll(window);
			Assert.Equal(2, logged.Count);
			Assert.Equal("Song B", ((EventHeader) logged[1]).Title);
			// A new track starts its own event rather than retitling the first.
			Assert.NotEqual(first.Uid, ((EventHeader) logged[1]).Uid);

			// Blocked polls neither extend the last event nor start one; case is ignored.
			PreferencesData prefs = (PreferencesData) Support.Field(window, "m_prefsData");
			prefs.keywordsBlockArray.Add("song b");
			prefs.webPageURLsBlockArray.Add("WEB.example");
			((ArrayList) Support.Field(window, "m_pluginsArray")).Add(new FakePlugin("web", true));
			// Taken before the poll, to show a blocked poll leaves the end time unchanged.
			DateTime songBEnd = ((EventHeader) logged[1]).EndDate;
			poll(window);
			Assert.Equal(2, logged.Count);
			Assert.Equal(songBEnd, ((EventHeader) logged[1]).EndDate);

			// An empty entry, as "song b, " leaves in either list, blocks nothing.
			prefs.keywordsBlockArray.Add("");
			prefs.webPageURLsBlockArray.Add("");
			File.WriteAllLines(file, new string[] { "Song C", "Artist", "Album" });
			poll(window);
			Assert.Equal(3, logged.Count);
			Assert.Equal("Song C", ((EventHeader) logged[2]).Title);

			File.Delete(file);
			// With the file gone the poll adds no event.
			poll(window);
			Assert.Equal(3, logged.Count);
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
