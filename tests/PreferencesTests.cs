using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garrotia;
using TordeVo;
using Xunit;

public class PreferencesTests
{
	static Preferences open(PreferencesData data, ArrayList plugins)
	{
		Preferences prefs = new Preferences(Support.NewLicenseController(), data, plugins);
		prefs.Show();
		return prefs;
	}

	[Fact]
	public void ApplicationsTabActivatesPluginsUpToThreeWithoutALicence()
	{
		// Two plug-ins are active at the start; without a licence at most three may be.
		ArrayList plugins = new ArrayList {
			new FakePlugin("A", true), new FakePlugin("B", true), new FakePlugin("C", false), new FakePlugin("D", false) };
		using (Preferences prefs = open(new PreferencesData(), plugins))
		{
			int changes = 0;
			prefs.PluginChangedState += delegate { changes++; };
			CheckedListBoxControl list = Support.Find<CheckedListBoxControl>(prefs, "sourcesListBoxControl");

			list.SetItemChecked(0, false);
			Assert.False(((FakePlugin) plugins[0]).Active);
			Assert.Equal(1, changes);

			// Re-checking A and checking C makes three active, the most allowed without a licence.
			list.SetItemChecked(0, true);
			list.SetItemChecked(2, true);
			Assert.True(((FakePlugin) plugins[2]).Active);
			// Run twice, to show that the dialog, hidden rather than closed, is shown again as the
			// one open instance.
			for (int attempt = 0; attempt < 2; attempt++)
			{
				list.SetItemChecked(3, true);
				// The fourth check is refused: the item unchecks again and Active stays false.
				Assert.False(list.GetItemChecked(3));
				Assert.False(((FakePlugin) plugins[3]).Active);
				Form nag = Application.OpenForms.OfType<PurchaseRequiredDialog>().Single();
				Assert.True(nag.Visible);
				nag.Close();
				Assert.False(nag.Visible);
			}
		}
	}

	[Fact]
	public void BlockTabShowsCommaListsAndStoresTrimmedEntries()
	{
		PreferencesData data = new PreferencesData();
		data.webPageURLsBlockArray.AddRange(new string[] { "a", "b" });
		data.keywordsBlockArray.Add("k");
		using (Preferences prefs = open(data, new ArrayList()))
		{
			MemoEdit pages = Support.Find<MemoEdit>(prefs, "webPageBlockMemoEdit");
			MemoEdit keywords = Support.Find<MemoEdit>(prefs, "keywordBlockMemoEdit");
			Assert.Equal("a, b", pages.Text);
			Assert.Equal("k", keywords.Text);

			// Entries are split at commas and trimmed; the empty one between the two commas is
			// dropped.
			pages.Text = " x.com ,, y.com";
			keywords.Text = "red,blue ";
			Support.Find<SimpleButton>(prefs, "closeButton").PerformClick();
			Assert.Equal(new object[] { "x.com", "y.com" }, data.webPageURLsBlockArray.ToArray());
			Assert.Equal(new object[] { "red", "blue" }, data.keywordsBlockArray.ToArray());
		}
	}

	[Fact]
	public void SharingTabSetsItsFlagsAndStoresAccountWithPasskey()
	{
		PreferencesData data = new PreferencesData();
		using (Preferences prefs = open(data, new ArrayList()))
		{
			CheckEdit enable = Support.Find<CheckEdit>(prefs, "slifeshareEnableButton");
			Control account = Support.Find<GroupControl>(prefs, "slifeshareAccountBox");
			Control sharing = Support.Find<GroupControl>(prefs, "slifeshareSharingBox");
			// The account box starts disabled because SS_Switch starts false.
			Assert.False(account.Enabled);

			enable.Checked = true;
			Assert.True(account.Enabled && sharing.Enabled && data.SS_Switch);
			enable.Checked = false;
			Assert.False(account.Enabled || sharing.Enabled || data.SS_Switch);

			string[] boxes = { "slifeshareLiveViewButton", "slifeshareLiveAppButton", "slifeshareWebButton", "slifeshareRSSButton", "slifeshareMediaButton" };
			foreach (string box in boxes)
			{
				Support.Find<CheckEdit>(prefs, box).Checked = true;
			}
			Assert.True(data.SS_LiveView && data.SS_LiveApp && data.SS_Web && data.SS_RSS && data.SS_Media);

			Support.Find<TextEdit>(prefs, "slifeshareUsernameText").Text = "ann";
			Support.Find<TextEdit>(prefs, "slifesharePasswordText").Text = "secret";
			Support.Find<SimpleButton>(prefs, "closeButton").PerformClick();
			Assert.Equal("ann", data.SS_Username);
			Assert.Equal("secret", data.SS_Password);
			// The passkey is the first 30 lower-case hex characters of the MD5 of username,
			// password and a fixed suffix.
			byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("annsecretPASSKEY_SALT_PLACEHOLDER"));
			Assert.Equal(BitConverter.ToString(hash).Replace("-", "").ToLower().Substring(0, 30), data.SS_Passkey);
		}
	}
}
