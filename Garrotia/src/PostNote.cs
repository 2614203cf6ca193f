/*
 * Dialog that collects note text plus a checkbox flag and raises NoteObserved with both when Post
 * is clicked. Posting empty text closes the form instead. A successful post hides the form and
 * clears its controls so it can be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garrotia
{
	public class PostNote : System.Windows.Forms.Form {
		private System.Windows.Forms.Label postLabel;
		private DevExpress.XtraEditors.MemoEdit postEditField;
		private DevExpress.XtraEditors.SimpleButton postPostButton;
		private DevExpress.XtraEditors.SimpleButton postCancelButton;
		private DevExpress.XtraEditors.CheckEdit postCheckbox;

		/// <summary>
		/// Subscribers receive the entered text and whether the checkbox was ticked.
		/// </summary>
		public delegate void notePostedHandler(string theNote, bool associateWithPage);
		public event notePostedHandler NoteObserved;
		
		private System.ComponentModel.Container components = null;

		public PostNote() {
			InitializeComponent();
		}


		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PostNote));
			this.postLabel = new System.Windows.Forms.Label();
			this.postEditField = new DevExpress.XtraEditors.MemoEdit();
			this.postPostButton = new DevExpress.XtraEditors.SimpleButton();
			this.postCancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.postCheckbox = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.postEditField.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.postCheckbox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// postLabel
			// 
			this.postLabel.Location = new System.Drawing.Point(16, 16);
			this.postLabel.Name = "postLabel";
			this.postLabel.Size = new System.Drawing.Size(152, 16);
			this.postLabel.TabIndex = 0;
			this.postLabel.Text = "Post a note to your Slifeshare";
			// 
			// postEditField
			// 
			this.postEditField.Location = new System.Drawing.Point(16, 40);
			this.postEditField.Name = "postEditField";
			this.postEditField.Size = new System.Drawing.Size(416, 96);
			this.postEditField.TabIndex = 1;
			// 
			// postPostButton
			// 
			this.postPostButton.Location = new System.Drawing.Point(360, 152);
			this.postPostButton.Name = "postPostButton";
			this.postPostButton.TabIndex = 2;
			this.postPostButton.Text = "Post";
			this.postPostButton.Click += new System.EventHandler(this.postPostButton_Click);
			// 
			// postCancelButton
			// 
			this.postCancelButton.Location = new System.Drawing.Point(272, 152);
			this.postCancelButton.Name = "postCancelButton";
			this.postCancelButton.TabIndex = 3;
			this.postCancelButton.Text = "Cancel";
			this.postCancelButton.Click += new System.EventHandler(this.postCancelButton_Click);
			// 
			// postCheckbox
			// 
			this.postCheckbox.Location = new System.Drawing.Point(16, 152);
			this.postCheckbox.Name = "postCheckbox";
			this.postCheckbox.Properties.Caption = "Associate with current web page";
			this.postCheckbox.Size = new System.Drawing.Size(224, 19);
			this.postCheckbox.TabIndex = 4;
			// 
			// PostNote
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 190);
			this.ControlBox = false;
			this.Controls.Add(this.postCheckbox);
			this.Controls.Add(this.postCancelButton);
			this.Controls.Add(this.postPostButton);
			this.Controls.Add(this.postEditField);
			this.Controls.Add(this.postLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PostNote";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Post Note";
			((System.ComponentModel.ISupportInitialize)(this.postEditField.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.postCheckbox.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Hides rather than closes, so typed text and checkbox state stay for the next showing.
		/// </summary>
		private void postCancelButton_Click(object sender, System.EventArgs e) {
			this.Hide();
		}

		private void resetControls() {
			postEditField.Text = "";
			postCheckbox.Checked = false;
		}

		private void postPostButton_Click(object sender, System.EventArgs e) {
			string noteText = postEditField.Text;
			if (noteText == null || noteText.Length == 0) {
				//just close w/o doing anything if no input
				this.Close();
				return;
			}
			bool associateWithPage = false;
			if (postCheckbox.Checked) {
				associateWithPage = true;
			}
			// Expects a subscriber to be attached before Post is clicked.
			NoteObserved(noteText, associateWithPage);
			this.Hide();
			// Cleared after hiding, so the next showing starts blank and unchecked.
			resetControls();
		}
	}
}
