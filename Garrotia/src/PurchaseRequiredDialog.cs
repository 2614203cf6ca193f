/*
 * Shows a fixed notice with one OK button. Both the button and the close box hide the form rather
 * than closing it, so the same instance can be shown again.
 */
using System;
using System.Windows.Forms;

namespace Garrotia
{
	/// <summary>
	/// Tells an unlicensed user that tracking more than three applications needs a licence.
	/// Preferences keeps one and shows it again, so closing it only hides it.
	/// </summary>
	public class PurchaseRequiredDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label purchaseRequiredLabel;
		private DevExpress.XtraEditors.SimpleButton okButton;

		public PurchaseRequiredDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.purchaseRequiredLabel = new System.Windows.Forms.Label();
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// purchaseRequiredLabel
			// 
			this.purchaseRequiredLabel.Location = new System.Drawing.Point(16, 16);
			this.purchaseRequiredLabel.Name = "purchaseRequiredLabel";
			this.purchaseRequiredLabel.Size = new System.Drawing.Size(320, 32);
			this.purchaseRequiredLabel.Text = "A license is required to track more than three applications.";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(260, 56);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// PurchaseRequiredDialog
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(352, 92);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.purchaseRequiredLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PurchaseRequiredDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License Required";
			this.ResumeLayout(false);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Closes for other reasons, such as application shutdown, are not cancelled, so the
			// form can still end.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
