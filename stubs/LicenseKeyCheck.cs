// Stand-in for the maker's licence key check, which can't be had here: it refuses every licence.
namespace LicenseKeyCheck
{
	public static class KeyCheck
	{
		public static bool IsValid(string name, string email, string code)
		{
			return false;
		}
	}
}
