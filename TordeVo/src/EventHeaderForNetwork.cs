/*
 * Defines a value type of public string, int and string-array fields describing an event header,
 * and an enum naming two serialized formats.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace TordeVo
{
	public struct EventHeaderForNetwork
	{
        public string type;
		public string title;
		public string subtitle;
		public string source;
		public string url;
		public int duration;                                           //  Default to zero
		public string[] tags;
		public string comments;
		public string priority;
	}

	public enum SerializedFormatType
	{
		Binary,
		Document
	};
}
