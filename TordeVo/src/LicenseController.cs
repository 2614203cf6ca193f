using System;
using System.IO;

using LicenseKeyCheck;

namespace TordeVo
{
	/// <summary>
	/// Keeps the user's licence (name, e-mail and code, a line each) in a file of the user's own,
	/// so that it is there after a restart, and checks licences with the key check.
	/// </summary>
	public class LicenseController
	{
		private static string LicenseFile
		{
			get
			{
				string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				return Path.Combine(Path.Combine(folder, "Garrotia"), "license.txt");
			}
		}

		private string readLicenseLine(int index)
		{
			if (!File.Exists(LicenseFile))
			{
				return "";
			}
			string[] lines = File.ReadAllLines(LicenseFile);
			return index < lines.Length ? lines[index] : "";
		}

		public string getLicenseName()
		{
			return readLicenseLine(0);
		}

		public string getLicenseEmail()
		{
			return readLicenseLine(1);
		}

		public string getLicenseCode()
		{
			return readLicenseLine(2);
		}

		public void saveLicense(string name, string email, string code)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(LicenseFile));
			File.WriteAllLines(LicenseFile, new string[] { name, email, code });
		}

		public void resetLicense()
		{
			if (File.Exists(LicenseFile))
			{
				File.Delete(LicenseFile);
			}
		}

		public bool isLicenseValid(string name, string email, string code)
		{
			return KeyCheck.IsValid(name, email, code);
		}

		public bool isLicenseValid()
		{
			return isLicenseValid(getLicenseName(), getLicenseEmail(), getLicenseCode());
		}
	}
}
