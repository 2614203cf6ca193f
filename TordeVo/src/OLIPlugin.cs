using System;
using System.Drawing;

namespace Garrotia.Interfaces
{
	/// <summary>
	/// A source that the program polls: Execute() reads the application once and, when it
	/// returns true, the other members describe what it saw.
	/// </summary>
	public interface OLIPlugin
	{
		DateTime Date { get; }
		string Name { get; }
		string Title { get; }
		string Type { get; }
		string Url { get; }
		string Subtitle { get; }
		string To { get; }
		string From { get; }
		string Path { get; }
		string Application { get; }
		string Content { get; }
		string Version { get; }
		string Description { get; }
		Bitmap Image { get; }
		Color Color { get; }
		bool Active { get; set; }

		bool Execute();
	}
}
