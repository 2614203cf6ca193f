/*
 * Shows a three-tab preferences dialog that edits a shared preferences object and a list of
 * plugins in place. The constructor copies preferences into the controls, fills the plugin list,
 * and only then subscribes to check changes. Checkbox handlers write their values back at once.
 * The block lists and the account credentials are read back only when the close button is clicked,
 * which also derives the stored passkey. A check-change handler limits how many plugins can be
 * active without a valid license and raises PluginChangedState.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garrotia
{
	public class Preferences : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used only to ask whether the license is valid when a plugin is being switched on.
		/// </summary>
		private TordeVo.LicenseController m_licenseController = null;
		
		/// <summary>
		/// Shared with the caller and mutated in place; the caller sees every change, and this form
		/// never replaces it.
		/// </summary>
		private TordeVo.PreferencesData m_prefsData = null;
		/// <summary>
		/// Holds OLIPlugin objects; checking or unchecking a list item sets Active on the matching
		/// plugin.
		/// </summary>
		private System.Collections.ArrayList m_pluginsArray = null;

		/// <summary>
		/// Appended after the username and password before hashing in
		/// generatePasskeyFromUsernameAndPassword.
		/// </summary>
		private const string s_const_onetPasskeyCode = "PASSKEY_SALT_PLACEHOLDER";

		/// <summary>
		/// Used to record the purchase dialog that was displayed by the system, if any.
		/// </summary>
		private PurchaseRequiredDialog prdForm = null;

		/////////////////////////////////////////////////////////////////////
		
		#region "Internal declarations"
		private DevExpress.XtraEditors.SimpleButton closeButton;
		private DevExpress.XtraTab.XtraTabPage blockTabPage;
		private DevExpress.XtraTab.XtraTabControl prefsTabControl;
		private System.Windows.Forms.Label webPageBlockLabel;
		private DevExpress.XtraEditors.MemoEdit webPageBlockMemoEdit;
		private System.Windows.Forms.Label keywordBlockLabel;
		private DevExpress.XtraEditors.MemoEdit keywordBlockMemoEdit;
		private DevExpress.XtraTab.XtraTabPage slifeshareTabPage;
		private System.Windows.Forms.Label slifeshareJoinLabel;
		private DevExpress.XtraEditors.GroupControl slifeshareAccountBox;
		private DevExpress.XtraEditors.TextEdit slifeshareUsernameText;
		private System.Windows.Forms.LinkLabel slifeshareJoinLink;
		private System.Windows.Forms.Label slifeshareUsernameLabel;
		private DevExpress.XtraEditors.GroupControl slifeshareSharingBox;
		private DevExpress.XtraEditors.CheckEdit slifeshareEnableButton;
		private DevExpress.XtraEditors.CheckEdit slifeshareLiveViewButton;
		private DevExpress.XtraEditors.CheckEdit slifeshareLiveAppButton;
		private DevExpress.XtraEditors.CheckEdit slifeshareWebButton;
		private DevExpress.XtraEditors.CheckEdit slifeshareRSSButton;
		private DevExpress.XtraEditors.CheckEdit slifeshareMediaButton;
		private DevExpress.XtraTab.XtraTabPage sourcesTabPage;
		private DevExpress.XtraEditors.CheckedListBoxControl sourcesListBoxControl;
		private System.Windows.Forms.Label sourcesPreferencesLabel;
		private System.Windows.Forms.Label sourcesNotePreferencesLabel;
		private System.Windows.Forms.Label slifesharePasswordLabel;
		private DevExpress.XtraEditors.TextEdit slifesharePasswordText;
		private System.Windows.Forms.PictureBox pictureBox1;

		#endregion
	
	
		/// <summary>
		/// Raised by the list's check handler after every check change, including one that was
		/// refused and undone.
		/// </summary>
		public event PluginChangedStateHandler PluginChangedState;
		public delegate void PluginChangedStateHandler();
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// InitializeComponent must run first so the controls exist before any data is written into
		/// them.
		/// </summary>
		public Preferences(TordeVo.LicenseController licenseController, TordeVo.PreferencesData prefsData, System.Collections.ArrayList pluginsArray)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_licenseController = licenseController;
			
			m_prefsData = prefsData;
			m_pluginsArray = pluginsArray;

			// This runs before the ItemCheck subscription below, so adding the initially checked
			// items is not routed through the license test.
			this.loadPluginsIntoListBox();

			this.setBlockDataIntoFields();
			// Setting Checked here can fire the CheckedChanged handlers wired in
			// InitializeComponent; they write back the same values they just read.
			this.putSlifeshareSettingsIntoControls();
			
			// We want get informed when a checked state has changed.
			this.sourcesListBoxControl.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.sourcesListBoxControl_ItemCheck);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The block lists and credentials are stored only here, while the checkbox handlers store
		/// their values immediately. With the control box hidden, this button (also the
		/// AcceptButton) is the form's way to close.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.getBlockDataFromFields();
			this.getSlifeshareSettingsFromControls();

			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Preferences));
			this.closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.blockTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.keywordBlockMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.keywordBlockLabel = new System.Windows.Forms.Label();
			this.webPageBlockLabel = new System.Windows.Forms.Label();
			this.webPageBlockMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.prefsTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.sourcesTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.sourcesNotePreferencesLabel = new System.Windows.Forms.Label();
			this.sourcesPreferencesLabel = new System.Windows.Forms.Label();
			this.sourcesListBoxControl = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.slifeshareTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.slifeshareEnableButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareSharingBox = new DevExpress.XtraEditors.GroupControl();
			this.slifeshareMediaButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareRSSButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareWebButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareLiveAppButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareLiveViewButton = new DevExpress.XtraEditors.CheckEdit();
			this.slifeshareJoinLink = new System.Windows.Forms.LinkLabel();
			this.slifeshareAccountBox = new DevExpress.XtraEditors.GroupControl();
			this.slifesharePasswordText = new DevExpress.XtraEditors.TextEdit();
			this.slifesharePasswordLabel = new System.Windows.Forms.Label();
			this.slifeshareUsernameLabel = new System.Windows.Forms.Label();
			this.slifeshareUsernameText = new DevExpress.XtraEditors.TextEdit();
			this.slifeshareJoinLabel = new System.Windows.Forms.Label();
			this.blockTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.keywordBlockMemoEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.webPageBlockMemoEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.prefsTabControl)).BeginInit();
			this.prefsTabControl.SuspendLayout();
			this.sourcesTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sourcesListBoxControl)).BeginInit();
			this.slifeshareTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareEnableButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareSharingBox)).BeginInit();
			this.slifeshareSharingBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareMediaButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareRSSButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareWebButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareLiveAppButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareLiveViewButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareAccountBox)).BeginInit();
			this.slifeshareAccountBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.slifesharePasswordText.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareUsernameText.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(432, 448);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// blockTabPage
			// 
			this.blockTabPage.Controls.Add(this.keywordBlockMemoEdit);
			this.blockTabPage.Controls.Add(this.keywordBlockLabel);
			this.blockTabPage.Controls.Add(this.webPageBlockLabel);
			this.blockTabPage.Controls.Add(this.webPageBlockMemoEdit);
			this.blockTabPage.Name = "blockTabPage";
			this.blockTabPage.Size = new System.Drawing.Size(495, 401);
			this.blockTabPage.Text = "Block";
			// 
			// keywordBlockMemoEdit
			// 
			this.keywordBlockMemoEdit.Location = new System.Drawing.Point(16, 232);
			this.keywordBlockMemoEdit.Name = "keywordBlockMemoEdit";
			this.keywordBlockMemoEdit.Size = new System.Drawing.Size(464, 144);
			this.keywordBlockMemoEdit.TabIndex = 3;
			// 
			// keywordBlockLabel
			// 
			this.keywordBlockLabel.Location = new System.Drawing.Point(16, 208);
			this.keywordBlockLabel.Name = "keywordBlockLabel";
			this.keywordBlockLabel.Size = new System.Drawing.Size(376, 23);
			this.keywordBlockLabel.TabIndex = 2;
			this.keywordBlockLabel.Text = "Do not log all observed items whose title contains the following keywords:";
			// 
			// webPageBlockLabel
			// 
			this.webPageBlockLabel.Location = new System.Drawing.Point(16, 16);
			this.webPageBlockLabel.Name = "webPageBlockLabel";
			this.webPageBlockLabel.Size = new System.Drawing.Size(160, 16);
			this.webPageBlockLabel.TabIndex = 1;
			this.webPageBlockLabel.Text = "Do not log these web pages:";
			// 
			// webPageBlockMemoEdit
			// 
			this.webPageBlockMemoEdit.Location = new System.Drawing.Point(16, 40);
			this.webPageBlockMemoEdit.Name = "webPageBlockMemoEdit";
			this.webPageBlockMemoEdit.Size = new System.Drawing.Size(464, 152);
			this.webPageBlockMemoEdit.TabIndex = 0;
			// 
			// prefsTabControl
			// 
			this.prefsTabControl.Location = new System.Drawing.Point(8, 8);
			this.prefsTabControl.Name = "prefsTabControl";
			this.prefsTabControl.SelectedTabPage = this.sourcesTabPage;
			this.prefsTabControl.Size = new System.Drawing.Size(504, 432);
			this.prefsTabControl.TabIndex = 0;
			this.prefsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																							this.sourcesTabPage,
																							this.blockTabPage,
																							this.slifeshareTabPage});
			this.prefsTabControl.Text = "prefsTabControl";
			// 
			// sourcesTabPage
			// 
			this.sourcesTabPage.Controls.Add(this.sourcesNotePreferencesLabel);
			this.sourcesTabPage.Controls.Add(this.sourcesPreferencesLabel);
			this.sourcesTabPage.Controls.Add(this.sourcesListBoxControl);
			this.sourcesTabPage.Name = "sourcesTabPage";
			this.sourcesTabPage.Size = new System.Drawing.Size(495, 401);
			this.sourcesTabPage.Text = "Applications";
			// 
			// sourcesNotePreferencesLabel
			// 
			this.sourcesNotePreferencesLabel.Location = new System.Drawing.Point(32, 368);
			this.sourcesNotePreferencesLabel.Name = "sourcesNotePreferencesLabel";
			this.sourcesNotePreferencesLabel.Size = new System.Drawing.Size(432, 16);
			this.sourcesNotePreferencesLabel.TabIndex = 2;
			this.sourcesNotePreferencesLabel.Text = "Launch an application to add  it to the list above. Slife begins tracking it auto" +
				"matically.";
			// 
			// sourcesPreferencesLabel
			// 
			this.sourcesPreferencesLabel.Location = new System.Drawing.Point(24, 16);
			this.sourcesPreferencesLabel.Name = "sourcesPreferencesLabel";
			this.sourcesPreferencesLabel.Size = new System.Drawing.Size(264, 16);
			this.sourcesPreferencesLabel.TabIndex = 1;
			this.sourcesPreferencesLabel.Text = "Select the applications you would like Slife to track:";
			// 
			// sourcesListBoxControl
			// 
			this.sourcesListBoxControl.Location = new System.Drawing.Point(24, 40);
			this.sourcesListBoxControl.Name = "sourcesListBoxControl";
			this.sourcesListBoxControl.Size = new System.Drawing.Size(448, 312);
			this.sourcesListBoxControl.TabIndex = 0;
			// 
			// slifeshareTabPage
			// 
			this.slifeshareTabPage.Controls.Add(this.pictureBox1);
			this.slifeshareTabPage.Controls.Add(this.slifeshareEnableButton);
			this.slifeshareTabPage.Controls.Add(this.slifeshareSharingBox);
			this.slifeshareTabPage.Controls.Add(this.slifeshareJoinLink);
			this.slifeshareTabPage.Controls.Add(this.slifeshareAccountBox);
			this.slifeshareTabPage.Controls.Add(this.slifeshareJoinLabel);
			this.slifeshareTabPage.Name = "slifeshareTabPage";
			this.slifeshareTabPage.Size = new System.Drawing.Size(495, 401);
			this.slifeshareTabPage.Text = "Slifeshare";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(64, 22);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(369, 86);
			this.pictureBox1.TabIndex = 7;
			this.pictureBox1.TabStop = false;
			// 
			// slifeshareEnableButton
			// 
			this.slifeshareEnableButton.Location = new System.Drawing.Point(16, 126);
			this.slifeshareEnableButton.Name = "slifeshareEnableButton";
			this.slifeshareEnableButton.Properties.Caption = "Stream to Slifeshare account";
			this.slifeshareEnableButton.Size = new System.Drawing.Size(168, 19);
			this.slifeshareEnableButton.TabIndex = 6;
			this.slifeshareEnableButton.CheckedChanged += new System.EventHandler(this.slifeshareEnableButton_CheckedChanged);
			// 
			// slifeshareSharingBox
			// 
			this.slifeshareSharingBox.Controls.Add(this.slifeshareMediaButton);
			this.slifeshareSharingBox.Controls.Add(this.slifeshareRSSButton);
			this.slifeshareSharingBox.Controls.Add(this.slifeshareWebButton);
			this.slifeshareSharingBox.Controls.Add(this.slifeshareLiveAppButton);
			this.slifeshareSharingBox.Controls.Add(this.slifeshareLiveViewButton);
			this.slifeshareSharingBox.Location = new System.Drawing.Point(16, 292);
			this.slifeshareSharingBox.Name = "slifeshareSharingBox";
			this.slifeshareSharingBox.Size = new System.Drawing.Size(464, 88);
			this.slifeshareSharingBox.TabIndex = 5;
			this.slifeshareSharingBox.Text = "Sharing Settings";
			// 
			// slifeshareMediaButton
			// 
			this.slifeshareMediaButton.Location = new System.Drawing.Point(346, 32);
			this.slifeshareMediaButton.Name = "slifeshareMediaButton";
			this.slifeshareMediaButton.Properties.Caption = "Media items";
			this.slifeshareMediaButton.Size = new System.Drawing.Size(80, 19);
			this.slifeshareMediaButton.TabIndex = 4;
			this.slifeshareMediaButton.CheckedChanged += new System.EventHandler(this.slifeshareMediaButton_CheckedChanged);
			// 
			// slifeshareRSSButton
			// 
			this.slifeshareRSSButton.Location = new System.Drawing.Point(192, 56);
			this.slifeshareRSSButton.Name = "slifeshareRSSButton";
			this.slifeshareRSSButton.Properties.Caption = "RSS items";
			this.slifeshareRSSButton.Size = new System.Drawing.Size(72, 19);
			this.slifeshareRSSButton.TabIndex = 3;
			this.slifeshareRSSButton.CheckedChanged += new System.EventHandler(this.slifeshareRSSButton_CheckedChanged);
			// 
			// slifeshareWebButton
			// 
			this.slifeshareWebButton.Location = new System.Drawing.Point(192, 32);
			this.slifeshareWebButton.Name = "slifeshareWebButton";
			this.slifeshareWebButton.Properties.Caption = "Web items";
			this.slifeshareWebButton.Size = new System.Drawing.Size(72, 19);
			this.slifeshareWebButton.TabIndex = 2;
			this.slifeshareWebButton.CheckedChanged += new System.EventHandler(this.slifeshareWebButton_CheckedChanged);
			// 
			// slifeshareLiveAppButton
			// 
			this.slifeshareLiveAppButton.Location = new System.Drawing.Point(24, 56);
			this.slifeshareLiveAppButton.Name = "slifeshareLiveAppButton";
			this.slifeshareLiveAppButton.Properties.Caption = "Applications";
			this.slifeshareLiveAppButton.Size = new System.Drawing.Size(88, 19);
			this.slifeshareLiveAppButton.TabIndex = 1;
			this.slifeshareLiveAppButton.CheckedChanged += new System.EventHandler(this.slifeshareLiveAppButton_CheckedChanged);
			// 
			// slifeshareLiveViewButton
			// 
			this.slifeshareLiveViewButton.Location = new System.Drawing.Point(24, 32);
			this.slifeshareLiveViewButton.Name = "slifeshareLiveViewButton";
			this.slifeshareLiveViewButton.Properties.Caption = "Visualizations";
			this.slifeshareLiveViewButton.Size = new System.Drawing.Size(96, 19);
			this.slifeshareLiveViewButton.TabIndex = 0;
			this.slifeshareLiveViewButton.CheckedChanged += new System.EventHandler(this.slifeshareLiveViewButton_CheckedChanged);
			// 
			// slifeshareJoinLink
			// 
			this.slifeshareJoinLink.Location = new System.Drawing.Point(424, 128);
			this.slifeshareJoinLink.Name = "slifeshareJoinLink";
			this.slifeshareJoinLink.Size = new System.Drawing.Size(56, 16);
			this.slifeshareJoinLink.TabIndex = 4;
			this.slifeshareJoinLink.TabStop = true;
			this.slifeshareJoinLink.Text = "Join Now";
			this.slifeshareJoinLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.slifeshareJoinLink_LinkClicked);
			// 
			// slifeshareAccountBox
			// 
			this.slifeshareAccountBox.Controls.Add(this.slifesharePasswordText);
			this.slifeshareAccountBox.Controls.Add(this.slifesharePasswordLabel);
			this.slifeshareAccountBox.Controls.Add(this.slifeshareUsernameLabel);
			this.slifeshareAccountBox.Controls.Add(this.slifeshareUsernameText);
			this.slifeshareAccountBox.Location = new System.Drawing.Point(16, 162);
			this.slifeshareAccountBox.Name = "slifeshareAccountBox";
			this.slifeshareAccountBox.Size = new System.Drawing.Size(464, 112);
			this.slifeshareAccountBox.TabIndex = 3;
			this.slifeshareAccountBox.Text = "Account";
			// 
			// slifesharePasswordText
			// 
			this.slifesharePasswordText.Location = new System.Drawing.Point(80, 80);
			this.slifesharePasswordText.Name = "slifesharePasswordText";
			this.slifesharePasswordText.Properties.MaxLength = 20;
			this.slifesharePasswordText.Properties.PasswordChar = '*';
			this.slifesharePasswordText.Size = new System.Drawing.Size(360, 20);
			this.slifesharePasswordText.TabIndex = 4;
			// 
			// slifesharePasswordLabel
			// 
			this.slifesharePasswordLabel.Location = new System.Drawing.Point(16, 80);
			this.slifesharePasswordLabel.Name = "slifesharePasswordLabel";
			this.slifesharePasswordLabel.Size = new System.Drawing.Size(64, 16);
			this.slifesharePasswordLabel.TabIndex = 3;
			this.slifesharePasswordLabel.Text = "Password:";
			// 
			// slifeshareUsernameLabel
			// 
			this.slifeshareUsernameLabel.Location = new System.Drawing.Point(16, 40);
			this.slifeshareUsernameLabel.Name = "slifeshareUsernameLabel";
			this.slifeshareUsernameLabel.Size = new System.Drawing.Size(64, 16);
			this.slifeshareUsernameLabel.TabIndex = 2;
			this.slifeshareUsernameLabel.Text = "Username:";
			// 
			// slifeshareUsernameText
			// 
			this.slifeshareUsernameText.EditValue = "";
			this.slifeshareUsernameText.Location = new System.Drawing.Point(80, 40);
			this.slifeshareUsernameText.Name = "slifeshareUsernameText";
			this.slifeshareUsernameText.Properties.MaxLength = 20;
			this.slifeshareUsernameText.Size = new System.Drawing.Size(360, 20);
			this.slifeshareUsernameText.TabIndex = 0;
			// 
			// slifeshareJoinLabel
			// 
			this.slifeshareJoinLabel.Location = new System.Drawing.Point(296, 128);
			this.slifeshareJoinLabel.Name = "slifeshareJoinLabel";
			this.slifeshareJoinLabel.Size = new System.Drawing.Size(128, 16);
			this.slifeshareJoinLabel.TabIndex = 1;
			this.slifeshareJoinLabel.Text = "Don\'t have an account?";
			// 
			// Preferences
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 486);
			this.ControlBox = false;
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.prefsTabControl);
			this.MaximumSize = new System.Drawing.Size(528, 520);
			this.MinimumSize = new System.Drawing.Size(528, 520);
			this.Name = "Preferences";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Preferences";
			this.blockTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.keywordBlockMemoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.webPageBlockMemoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.prefsTabControl)).EndInit();
			this.prefsTabControl.ResumeLayout(false);
			this.sourcesTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sourcesListBoxControl)).EndInit();
			this.slifeshareTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.slifeshareEnableButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareSharingBox)).EndInit();
			this.slifeshareSharingBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.slifeshareMediaButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareRSSButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareWebButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareLiveAppButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareLiveViewButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareAccountBox)).EndInit();
			this.slifeshareAccountBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.slifesharePasswordText.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.slifeshareUsernameText.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Each item shows the plugin's name, checked when the plugin is currently active.
		/// </summary>
		private void loadPluginsIntoListBox()
		{
			bool newPluginActiveState;
			foreach(Garrotia.Interfaces.OLIPlugin p in m_pluginsArray)
			{
				newPluginActiveState = false;
				if (p.Active)
				{
					newPluginActiveState = true;
				}
				this.sourcesListBoxControl.Items.Add(p.Name, newPluginActiveState);
			}
			
		}

		// User has clicked in the checkbox for a particular plugin.
		private void sourcesListBoxControl_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			// The item value is the plain name, so the first plugin whose Name equals it is taken.
			string pluginName = (string) this.sourcesListBoxControl.GetItemValue(e.Index);
			
			Garrotia.Interfaces.OLIPlugin p = null;
			foreach(Garrotia.Interfaces.OLIPlugin plg in m_pluginsArray)
			{
				if (plg.Name.Equals(pluginName))
				{
					p = plg;
					break;
				}
			}
			
			if (e.State == CheckState.Checked)
			{
				// A valid license allows any number of active plugins. Otherwise the checked count
				// minus one must be below 3: a count of 3 gives 2 < 3 and is accepted, while a
				// count of 4 gives 3 < 3 and is refused.
				if (m_licenseController.isLicenseValid() || 
					this.sourcesListBoxControl.CheckedItems.Count-1 < 3)
				{
					p.Active = true;
				}
				else
				{
					// Undo changes.
					this.sourcesListBoxControl.SetItemCheckState(e.Index, CheckState.Unchecked);
					
					// Show nag screen.
					if (prdForm == null)
					{
						prdForm = new PurchaseRequiredDialog();
					}					

					
					// One dialog instance is created lazily and reused, shown non-modally each
					// time a check is refused.
					prdForm.Show();
				}
			}
			else
			{
				p.Active = false;
			}


			// Reached in every branch, so listeners are notified even when the check was undone.
			PluginChangedState();
		}
		
		/// <summary>
		/// A failure is written to the console and swallowed, so the dialog still opens with
		/// whatever was filled in.
		/// </summary>
		private void setBlockDataIntoFields()
		{
			try
			{
				this.putWebPageURLsIntoTextField();
				this.putKeywordsIntoTextField();
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.setPreferencesDataIntoFields>: " + e.Message);
			}
		}
		/// <summary>
		/// Called from the close button. An exception is logged to the console and swallowed, so
		/// closing goes on.
		/// </summary>
		private void getBlockDataFromFields()
		{
			try
			{
				this.grabWebPageURLsFromTextField();
				this.grabKeywordsFromTextField();
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.getPreferencesDataFromFields>: " + e.Message);
			}
		}

		private void putWebPageURLsIntoTextField()
		{
			try
			{
				// Items are joined with ", " and get no trailing separator, so ["a.com", "b.com"]
				// becomes "a.com, b.com". An empty list leaves the memo empty.
				string finalURLsText = "";
				for (int i=0; i < m_prefsData.webPageURLsBlockArray.Count; i++)
				{
					if (i == m_prefsData.webPageURLsBlockArray.Count-1)
					{
						finalURLsText = finalURLsText + m_prefsData.webPageURLsBlockArray[i];
					}
					else
					{
						finalURLsText = finalURLsText + m_prefsData.webPageURLsBlockArray[i] + ", ";
					}
				}
				this.webPageBlockMemoEdit.Text = finalURLsText;
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.putWebPageURLsIntoTextField>: " + e.Message);
			}
		}
		/// <summary>
		/// Rebuilds the list from the memo text, replacing the old entries entirely. If an
		/// exception occurs partway through, the list is left holding only the entries added so
		/// far.
		/// </summary>
		private void grabWebPageURLsFromTextField()
		{
			try
			{
				// First clear existing URLs.
				m_prefsData.webPageURLsBlockArray.Clear();

				string inputFieldString = this.webPageBlockMemoEdit.Text;
				if (inputFieldString == null)
					return;

				// Splitting on commas reverses the ", " join: "a.com, b.com" gives "a.com" and "
				// b.com", and Trim turns the second into "b.com". Empty text gives one empty
				// piece, which is skipped, leaving the list empty.
				string[] newlineArr = inputFieldString.Split(",".ToCharArray());
				string curURLStr = "";
				foreach(string s in newlineArr)
				{
					if (s == null || s.Length == 0)
						continue;

					curURLStr = s.Trim();

					m_prefsData.webPageURLsBlockArray.Add(curURLStr);
				}

			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.grabWebPageURLsFromTextField>: " + e.Message);
			}
		}

		/// <summary>
		/// Same ", " joining as the URL list, applied to the keyword list.
		/// </summary>
		private void putKeywordsIntoTextField()
		{
			try
			{
				string keywordLine = "";
				for (int i=0; i < m_prefsData.keywordsBlockArray.Count; i++)
				{
					if (i == m_prefsData.keywordsBlockArray.Count-1)
					{
						keywordLine = keywordLine + m_prefsData.keywordsBlockArray[i];
					}
					else
					{
						keywordLine = keywordLine + m_prefsData.keywordsBlockArray[i] + ", ";
					}
				}
				this.keywordBlockMemoEdit.Text = keywordLine;
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.putKeywordsIntoTextField>: " + e.Message);
			}
		}
		private void grabKeywordsFromTextField()
		{
			try
			{
				// First clear existing keywords.
				m_prefsData.keywordsBlockArray.Clear();

				string inputString = this.keywordBlockMemoEdit.Text;
				if (inputString == null)
					return;

				// Same comma split and trim as the URL field, so "foo, bar" yields "foo" and
				// "bar".
				string[] newlineArr = inputString.Split(",".ToCharArray());
				string curKeyword = "";
				foreach(string s in newlineArr)
				{
					if (s == null || s.Length == 0)
						continue;

					curKeyword = s.Trim();

					m_prefsData.keywordsBlockArray.Add(curKeyword);
				}

			}
			catch(Exception e)
			{
				System.Console.WriteLine("Error in <Preferences.grabWebPageURLsFromTextField>: " + e.Message);
			}
		}
	
		/// <summary>
		/// The enabled state of both group boxes follows the master checkbox, so the account and
		/// sharing fields are greyed out while streaming is off.
		/// </summary>
		private void putSlifeshareSettingsIntoControls()
		{
			// Put values in fields.
			this.slifeshareEnableButton.Checked = m_prefsData.SS_Switch;
			this.slifeshareUsernameText.Text = m_prefsData.SS_Username;
			this.slifesharePasswordText.Text = m_prefsData.SS_Password;
			this.slifeshareLiveViewButton.Checked = m_prefsData.SS_LiveView;
			this.slifeshareLiveAppButton.Checked = m_prefsData.SS_LiveApp;
			this.slifeshareWebButton.Checked = m_prefsData.SS_Web;
			this.slifeshareRSSButton.Checked = m_prefsData.SS_RSS;
			this.slifeshareMediaButton.Checked = m_prefsData.SS_Media;

			// Enable/Disable as necessary.
			if (this.slifeshareEnableButton.Checked == false)
			{
				this.slifeshareAccountBox.Enabled = false;
				this.slifeshareSharingBox.Enabled = false;
			}
			else
			{
				this.slifeshareAccountBox.Enabled = true;
				this.slifeshareSharingBox.Enabled = true;
			}
		}
		/// <summary>
		/// Only the username and password are read here, because the checkbox values were already
		/// stored by their handlers. The passkey is recomputed on every close, even when nothing
		/// changed.
		/// </summary>
		private void getSlifeshareSettingsFromControls()
		{
			m_prefsData.SS_Username = this.slifeshareUsernameText.Text;
			m_prefsData.SS_Password = this.slifesharePasswordText.Text;
			
			string passkey = generatePasskeyFromUsernameAndPassword(m_prefsData.SS_Username, m_prefsData.SS_Password);
			
			m_prefsData.SS_Passkey = passkey;
		}
		/// <summary>
		/// Builds the passkey from username, then password, then the constant, hashes that UTF-8
		/// text with MD5, and writes each byte as two lowercase hex digits.
		/// </summary>
		private string generatePasskeyFromUsernameAndPassword(string username, string password)
		{
			// Onet passkey formula.
			string s = username + password + s_const_onetPasskeyCode;
		
			// Hash it.
			System.Security.Cryptography.MD5CryptoServiceProvider provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] hashBytes = System.Text.Encoding.UTF8.GetBytes(s);
			hashBytes = provider.ComputeHash(hashBytes);
		
			// Convert to string: Need to convert the hash to lowercase string anyway.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (byte hbyte in hashBytes) 
			{
				sb.Append(hbyte.ToString("x2").ToLower());
			}
			// Onet only wants 30 characters.
			string md5sToReturn = sb.ToString();
			// MD5 yields 16 bytes, which always gives 32 hex characters, so taking the first 30
			// never runs past the end.
			string s30 = md5sToReturn.Substring(0,30);
		
			return s30;
		}
	
		// Launch up the Slifeshare join page.
		private void slifeshareJoinLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.activity-share.example/join");
		}

		/// <summary>
		/// Keeps SS_Switch and the enabled state of both group boxes in step with this checkbox on
		/// every toggle.
		/// </summary>
		private void slifeshareEnableButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.slifeshareEnableButton.Checked == false)
			{
				this.slifeshareAccountBox.Enabled = false;
				this.slifeshareSharingBox.Enabled = false;
				m_prefsData.SS_Switch = false;
			}
			else
			{
				this.slifeshareAccountBox.Enabled = true;
				this.slifeshareSharingBox.Enabled = true;
				m_prefsData.SS_Switch = true;
			}
		}

		/// <summary>
		/// Each of these handlers copies its checkbox straight into the matching preferences flag,
		/// so the change is already stored before the close button is clicked.
		/// </summary>
		private void slifeshareLiveViewButton_CheckedChanged(object sender, System.EventArgs e)
		{
			m_prefsData.SS_LiveView = this.slifeshareLiveViewButton.Checked;
		}

		private void slifeshareLiveAppButton_CheckedChanged(object sender, System.EventArgs e)
		{
			m_prefsData.SS_LiveApp = this.slifeshareLiveAppButton.Checked;
		}

		private void slifeshareWebButton_CheckedChanged(object sender, System.EventArgs e)
		{
			m_prefsData.SS_Web = this.slifeshareWebButton.Checked;
		}

		private void slifeshareRSSButton_CheckedChanged(object sender, System.EventArgs e)
		{
			m_prefsData.SS_RSS = this.slifeshareRSSButton.Checked;
		}

		/// <summary>
		/// Same immediate write-back as the other sharing checkboxes, here for the media flag.
		/// </summary>
		private void slifeshareMediaButton_CheckedChanged(object sender, System.EventArgs e)
		{
			m_prefsData.SS_Media = this.slifeshareMediaButton.Checked;
		}
	}
}
