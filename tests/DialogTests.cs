using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garrotia;
using TordeVo;
using Xunit;

public class DialogTests
{
	[Fact]
	public void LicenseFormShowsTheStoredLicenceAndClearsItOnAnInvalidEdit()
	{
		LicenseController controller = Support.NewLicenseController();
		controller.saveLicense("Ann", "ann@example.com", "ANY-CODE");
		using (LicenseForm form = new LicenseForm(controller))
		{
			form.Show();
			TextEdit name = Support.Find<TextEdit>(form, "nameTextEdit");
			Assert.Equal("Ann", name.Text);
			Assert.Equal("ann@example.com", Support.Find<TextEdit>(form, "emailTextEdit").Text);
			Assert.Equal("ANY-CODE", Support.Find<TextEdit>(form, "licenseTextedit").Text);

			name.Text = "Ann B";
			Assert.True(Support.Find<SimpleButton>(form, "purchaseButton").Visible);
			Assert.False(Support.Find<PictureBox>(form, "licenseValidPictureBox").Visible);
			Assert.Equal("", controller.getLicenseName());
			Assert.False(controller.isLicenseValid());
		}
	}

	[Fact]
	public void LicenseControllerKeepsASavedLicenceUntilReset()
	{
		Support.NewLicenseController().saveLicense("Ann", "ann@example.com", "CODE");
		LicenseController later = Support.NewLicenseController();
		Assert.Equal("Ann", later.getLicenseName());
		Assert.Equal("ann@example.com", later.getLicenseEmail());
		Assert.Equal("CODE", later.getLicenseCode());

		later.resetLicense();
		Assert.Equal("", Support.NewLicenseController().getLicenseCode());
	}

	[Fact]
	public void PostNoteRaisesNoteObservedOnlyForPostedText()
	{
		using (PostNote note = new PostNote())
		{
			string posted = null;
			bool withPage = false;
			note.NoteObserved += delegate(string text, bool associate) { posted = text; withPage = associate; };
			MemoEdit field = Support.Find<MemoEdit>(note, "postEditField");
			note.Show();

			field.Text = "kept";
			Support.Find<SimpleButton>(note, "postCancelButton").PerformClick();
			Assert.Equal("kept", field.Text);
			Assert.Null(posted);

			note.Show();
			Support.Find<CheckEdit>(note, "postCheckbox").Checked = true;
			Support.Find<SimpleButton>(note, "postPostButton").PerformClick();
			Assert.Equal("kept", posted);
			Assert.True(withPage);
			Assert.Equal("", field.Text);

			posted = null;
			note.Show();
			Support.Find<SimpleButton>(note, "postPostButton").PerformClick();
			Assert.Null(posted);
		}
	}
}
