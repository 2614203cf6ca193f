// Stand-in for iTunesLib, the COM library of the iTunes player, which can't be had here.
// The player's state is the text file named by the environment variable ITUNES_NOW_PLAYING:
// no variable or no file means the player is not running, an empty file means no current
// track, else its first three lines are the track's name, artist and album.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace iTunesLib
{
	public interface IITTrack
	{
		string Name { get; }
		string Artist { get; }
		string Album { get; }
	}

	public class iTunesAppClass
	{
		private string m_stateFile;

		/// <summary>
		/// Attaches to the player; throws, as a failed COM attach does, when it is not running.
		/// </summary>
		public iTunesAppClass()
		{
			m_stateFile = Environment.GetEnvironmentVariable("ITUNES_NOW_PLAYING");
			if (m_stateFile == null || !File.Exists(m_stateFile))
			{
				throw new COMException("iTunes is not running");
			}
		}

		/// <summary>
		/// The track playing now, read anew at each call; null when none is.
		/// </summary>
		public IITTrack CurrentTrack
		{
			get
			{
				string[] lines = File.ReadAllLines(m_stateFile);
				if (string.Join("", lines).Trim().Length == 0)
				{
					return null;
				}
				return new Track(lines);
			}
		}

		private class Track : IITTrack
		{
			private string[] m_lines;

			public Track(string[] lines)
			{
				m_lines = lines;
			}

			private string line(int index)
			{
				return index < m_lines.Length ? m_lines[index] : "";
			}

			public string Name { get { return line(0); } }
			public string Artist { get { return line(1); } }
			public string Album { get { return line(2); } }
		}
	}
}
