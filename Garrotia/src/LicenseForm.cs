/*
 * Shows the stored license name, email and code from a LicenseController and lets the user edit
 * them, switching the dialog between a licensed and an unlicensed look. The constructor fills the
 * three fields, validates them only when all are non-empty, and attaches the edit handlers last.
 * After that, an edit to any field re-validates all three. A valid triple is saved; any other
 * triple makes the form call resetLicense.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using TordeVo;

using DevExpress.XtraEditors;

namespace Garrotia
{
	/// <summary>
	/// Description of LicenseForm.
	/// </summary>
	public class LicenseForm : System.Windows.Forms.Form
	{
		#region Member Variables
		
		////////////////////////////////////////////////////////////////////////////////////////
		// MEMBER VARIABLES
		////////////////////////////////////////////////////////////////////////////////////////		
		
		// CONTROLLER
		private LicenseController m_licenseController;

		// UI ELEMENTS
		Label purchaseLicenseLabel;
		private DevExpress.XtraEditors.SimpleButton purchaseButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label synorioUnregisteredLabel;
		private DevExpress.XtraEditors.SimpleButton closeButton;
		private DevExpress.XtraEditors.TextEdit nameTextEdit;
		private DevExpress.XtraEditors.TextEdit emailTextEdit;
		private DevExpress.XtraEditors.TextEdit licenseTextedit;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.Label licenseLabel;
		/// <summary>
		/// Starts hidden in the designer and is shown only by setUIToLicensedMode.
		/// </summary>
		private System.Windows.Forms.PictureBox licenseValidPictureBox;
		
		// COMPONENTS
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#endregion

		#region Constructors and Destructors
		
		////////////////////////////////////////////////////////////////////////////////////////
		// CONSTRUCTORS AND DESTRUCTORS
		////////////////////////////////////////////////////////////////////////////////////////		
		
		public LicenseForm(LicenseController licenseController)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Register references.
			m_licenseController = licenseController;

			// Set license fields;
			string name = m_licenseController.getLicenseName();
			string email = m_licenseController.getLicenseEmail();
			string license = m_licenseController.getLicenseCode();
			
			// If any of the three values is null or empty, validation is skipped and the fields
			// stay blank. The form keeps the designer's unlicensed look, which already matches
			// setUIToUnlicensedMode.
			if(name != null && email != null && license != null && 
				name.Length > 0 && email.Length > 0 && license.Length > 0)
			{
				// Validation runs on the stored values before they are copied into the text boxes.
				bool registered = m_licenseController.isLicenseValid(name, email, license);
				nameTextEdit.Text = name;
				emailTextEdit.Text = email;
				licenseTextedit.Text = license;

				// No else branch is needed here, because InitializeComponent already leaves the
				// form in the unlicensed state.
				if(registered)
				{
					setUIToLicensedMode();
				}
			}
			
			// Load Form handlers
			loadHandlers();
		}
		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LicenseForm));
			this.purchaseLicenseLabel = new System.Windows.Forms.Label();
			this.purchaseButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.licenseLabel = new System.Windows.Forms.Label();
			this.emailLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.licenseTextedit = new DevExpress.XtraEditors.TextEdit();
			this.emailTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.nameTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.synorioUnregisteredLabel = new System.Windows.Forms.Label();
			this.closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.licenseValidPictureBox = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.licenseTextedit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emailTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// purchaseLicenseLabel
			// 
			this.purchaseLicenseLabel.Location = new System.Drawing.Point(50, 20);
			this.purchaseLicenseLabel.Name = "purchaseLicenseLabel";
			this.purchaseLicenseLabel.Size = new System.Drawing.Size(280, 16);
			this.purchaseLicenseLabel.TabIndex = 0;
			this.purchaseLicenseLabel.Text = "Get the most out of Synorio by purchasing a license today!";
			// 
			// purchaseButton
			// 
			this.purchaseButton.Location = new System.Drawing.Point(342, 16);
			this.purchaseButton.Name = "purchaseButton";
			this.purchaseButton.TabIndex = 4;
			this.purchaseButton.Text = "Purchase";
			this.purchaseButton.Click += new System.EventHandler(this.purchaseButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.licenseLabel);
			this.groupBox1.Controls.Add(this.emailLabel);
			this.groupBox1.Controls.Add(this.nameLabel);
			this.groupBox1.Controls.Add(this.licenseTextedit);
			this.groupBox1.Controls.Add(this.emailTextEdit);
			this.groupBox1.Controls.Add(this.nameTextEdit);
			this.groupBox1.Location = new System.Drawing.Point(24, 44);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(416, 128);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// licenseLabel
			// 
			this.licenseLabel.Location = new System.Drawing.Point(18, 94);
			this.licenseLabel.Name = "licenseLabel";
			this.licenseLabel.Size = new System.Drawing.Size(48, 14);
			this.licenseLabel.TabIndex = 5;
			this.licenseLabel.Text = "License:";
			// 
			// emailLabel
			// 
			this.emailLabel.Location = new System.Drawing.Point(30, 60);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(36, 14);
			this.emailLabel.TabIndex = 4;
			this.emailLabel.Text = "Email:";
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(28, 22);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(38, 12);
			this.nameLabel.TabIndex = 3;
			this.nameLabel.Text = "Name:";
			// 
			// licenseTextedit
			// 
			this.licenseTextedit.Location = new System.Drawing.Point(68, 92);
			this.licenseTextedit.Name = "licenseTextedit";
			this.licenseTextedit.Size = new System.Drawing.Size(322, 20);
			this.licenseTextedit.TabIndex = 2;
			// 
			// emailTextEdit
			// 
			this.emailTextEdit.Location = new System.Drawing.Point(68, 56);
			this.emailTextEdit.Name = "emailTextEdit";
			this.emailTextEdit.Size = new System.Drawing.Size(322, 20);
			this.emailTextEdit.TabIndex = 1;
			// 
			// nameTextEdit
			// 
			this.nameTextEdit.Location = new System.Drawing.Point(68, 20);
			this.nameTextEdit.Name = "nameTextEdit";
			this.nameTextEdit.Size = new System.Drawing.Size(322, 20);
			this.nameTextEdit.TabIndex = 0;
			// 
			// synorioUnregisteredLabel
			// 
			this.synorioUnregisteredLabel.Location = new System.Drawing.Point(22, 190);
			this.synorioUnregisteredLabel.Name = "synorioUnregisteredLabel";
			this.synorioUnregisteredLabel.Size = new System.Drawing.Size(216, 16);
			this.synorioUnregisteredLabel.TabIndex = 3;
			this.synorioUnregisteredLabel.Text = "This copy of Synorio is currently unregistered";
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(366, 186);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// licenseValidPictureBox
			// 
			this.licenseValidPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("licenseValidPictureBox.Image")));
			this.licenseValidPictureBox.Location = new System.Drawing.Point(28, 18);
			this.licenseValidPictureBox.Name = "licenseValidPictureBox";
			this.licenseValidPictureBox.Size = new System.Drawing.Size(18, 18);
			this.licenseValidPictureBox.TabIndex = 5;
			this.licenseValidPictureBox.TabStop = false;
			this.licenseValidPictureBox.Visible = false;
			// 
			// LicenseForm
			// 
			this.AcceptButton = this.closeButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 222);
			this.ControlBox = false;
			this.Controls.Add(this.licenseValidPictureBox);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.synorioUnregisteredLabel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.purchaseButton);
			this.Controls.Add(this.purchaseLicenseLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(472, 256);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(472, 256);
			this.Name = "LicenseForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.licenseTextedit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emailTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Methods and Event Handlers
		
		////////////////////////////////////////////////////////////////////////////////////////
		// METHODS AND EVENT HANDLERS
		////////////////////////////////////////////////////////////////////////////////////////

		private void loadHandlers()
		{ 
			// Enable event handlers.
			nameTextEdit.EditValueChanged += new System.EventHandler(regValueChanged);
			// All three editors share regValueChanged, so editing any one of them re-checks the
			// full triple. The constructor attaches these only after it fills the fields, so that
			// filling them does not trigger a save or reset.
			emailTextEdit.EditValueChanged += new System.EventHandler(regValueChanged);
			licenseTextedit.EditValueChanged += new System.EventHandler(regValueChanged);
		}

		private void unloadHandler()
		{
		}
		
		private void purchaseButton_Click(object sender, System.EventArgs e)
		{
			// Opens the purchase address through the shell's default handler for it.
			System.Diagnostics.Process.Start("https://www.store.example/purchase");
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Destroy the current form.
			this.Close();
		}
		
		private void regValueChanged(object sender, System.EventArgs e)
		{
			string name = nameTextEdit.Text;
			string email = emailTextEdit.Text;
			string license = licenseTextedit.Text;

			// The triple is rebuilt from the current text of all three boxes on every change. A
			// partial or mistyped entry therefore fails and takes the reset path until the whole
			// triple validates again.
			bool registered = m_licenseController.isLicenseValid(name, email, license);

			if(registered)
			{
				setUIToLicensedMode();
				// The UI is switched first, then the controller persists the exact values that
				// were validated.
				m_licenseController.saveLicense(name, email, license);
			}
			else
			{
				setUIToUnlicensedMode();
				m_licenseController.resetLicense();
			}
		}

		public void setUIToLicensedMode()
		{
			purchaseButton.Hide();
			synorioUnregisteredLabel.Hide();
			licenseValidPictureBox.Show();
			purchaseLicenseLabel.Text = "This license is valid. Thank you for registering Synorio.";
		}

		/// <summary>
		/// Restores the same visibility and label text that InitializeComponent sets up, so both
		/// paths end in one consistent unlicensed state.
		/// </summary>
		public void setUIToUnlicensedMode()
		{
			purchaseButton.Show();
			synorioUnregisteredLabel.Show();
			licenseValidPictureBox.Hide();
			purchaseLicenseLabel.Text = "Get the most out of Synorio by purchasing a license today!"; 
		}
		
		#endregion
	}
}
