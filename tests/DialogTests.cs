using System;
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
		// A second controller reads the same file, as after a restart.
		LicenseController later = Support.NewLicenseController();
		Assert.Equal("Ann", later.getLicenseName());
		Assert.Equal("ann@example.com", later.getLicenseEmail());
		Assert.Equal("CODE", later.getLicenseCode());

		later.resetLicense();
		Assert.Equal("", Support.NewLicenseController().getLicenseCode());
	}

	[Fact]
	public void PostNoteFromTheMenuRaisesNoteObservedOnlyForPostedTextAndOnlyHides()
	{
		using (MainWindow window = new MainWindow())
		{
			window.Show();
			PostNote note = (PostNote) Support.Field(window, "m_postNote");
			string posted = null;
			bool withPage = false;
			note.NoteObserved += delegate(string text, bool associate) { posted = text; withPage = associate; };
			MemoEdit field = Support.Find<MemoEdit>(note, "postEditField");
			SimpleButton post = Support.Find<SimpleButton>(note, "postPostButton");
			// Shown modal, the menu handler would not return: end such a showing, so the test fails.
			EventHandler endModal = delegate { if (note.Modal) { note.DialogResult = DialogResult.Cancel; } };
			Application.Idle += endModal;

			Support.Call(window, "postNoteMenuItem_Click", null, EventArgs.Empty);
			// Posting an empty note only hides the form and raises nothing.
			post.PerformClick();
			// The form must be hidden, not disposed, so the same instance can be shown again.
			Assert.False(note.Visible || note.IsDisposed);
			Assert.Null(posted);

			Support.Call(window, "postNoteMenuItem_Click", null, EventArgs.Empty);
			Assert.True(note.Visible);
			field.Text = "kept";
			// Cancel also hides, but it keeps the typed text for the next showing.
			Support.Find<SimpleButton>(note, "postCancelButton").PerformClick();
			Assert.False(note.Visible);
			Assert.Null(posted);

			Support.Call(window, "postNoteMenuItem_Click", null, EventArgs.Empty);
			Assert.Equal("kept", field.Text);
			Support.Find<CheckEdit>(note, "postCheckbox").Checked = true;
			post.PerformClick();
			Assert.Equal("kept", posted);
			Assert.True(withPage);
			// Posting clears the field; Cancel does not.
			Assert.Equal("", field.Text);
			Assert.False(note.Visible);
			// Application.Idle is static, so the handler would stay attached to later tests
			// without this.
			Application.Idle -= endModal;
		}
	}
}
