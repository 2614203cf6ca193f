using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garrotia.View {
	public class WhitePanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WhitePanel() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing ) {
				if ( components!= null ) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs pe) {
			try
			{
				// A zero-width or zero-height client area, such as when minimized, makes this
				// constructor throw, so nothing is painted and the catch logs instead.
				Bitmap bitmapObj = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
				Graphics graphicsObj = Graphics.FromImage(bitmapObj);
				Draw(graphicsObj);
				graphicsObj.Dispose();
				// Copies the finished image in one step, without scaling.
				pe.Graphics.DrawImageUnscaled(bitmapObj, 0, 0);
				bitmapObj.Dispose();
			}
			catch
			{
				System.Console.WriteLine("Error - InfoPanel OnPaint");
			}

		}
		private void Draw(Graphics graphicsObj) {
			try {
				Pen PnStandard = new Pen(Color.LightGray, 1.0F);
				Brush BrStandard = Brushes.White;

				graphicsObj.FillRectangle(BrStandard,0 , 0, this.Width, this.Height);
				// The pen's width adds one pixel to a rectangle's outline, so subtracting 1 keeps
				// the right and bottom border edges inside the control, e.g. columns 0 to 99 at
				// width 100.
				graphicsObj.DrawRectangle(PnStandard, 0, 0, this.Width-1, this.Height-1);

				PnStandard.Dispose();
			}
			catch {
				System.Console.WriteLine("Error drawing InfoPanel");
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// WhitePanel
			//
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
