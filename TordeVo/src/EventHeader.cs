using System;

namespace TordeVo
{
	/// <summary>
	/// One logged event: Name is the name of the plug-in it came from.
	/// </summary>
	public class EventHeader
	{
		public string Uid { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public DateTime Date { get; set; }
		public DateTime EndDate { get; set; }
	}
}
