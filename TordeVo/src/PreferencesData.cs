using System.Collections;

namespace TordeVo
{
	/// <summary>
	/// The user's preferences: blocked web pages and keywords, and the sharing settings.
	/// </summary>
	public class PreferencesData
	{
		public ArrayList webPageURLsBlockArray = new ArrayList();
		public ArrayList keywordsBlockArray = new ArrayList();

		public bool SS_Switch = false;
		public bool SS_LiveView = false;
		public bool SS_LiveApp = false;
		public bool SS_Web = false;
		public bool SS_RSS = false;
		public bool SS_Media = false;

		public string SS_Username = "";
		public string SS_Password = "";
		public string SS_Passkey = "";
	}
}
