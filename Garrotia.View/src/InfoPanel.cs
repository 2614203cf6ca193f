using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garrotia.View
{
    /// <summary>
    /// White panel with a light-grey border and a divider at y = 60, painted off-screen first and
    /// then copied to the screen.
    /// </summary>
    public class InfoPanel : System.Windows.Forms.UserControl
    {
        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public InfoPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Only dispose managed objects on an explicit Dispose; from a finalizer they may
            // already be gone.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // When minimized or zero-sized, new Bitmap throws ArgumentException; that lands here
            // and nothing is painted.
            try
            {
                // Create a local image and graphics object to draw on.
                Bitmap flicker_free_bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
                // All drawing goes to the bitmap so the screen only ever receives the finished
                // frame.
                Graphics g = Graphics.FromImage(flicker_free_bmp);

                // Draw the panel onto the graphics object.
                Draw(g);

                // With the canvas complete, free the memory consumed by the graphics object.
                g.Dispose();

                // With the canvas complete, write the local image to the visible graphics object.
                pe.Graphics.DrawImageUnscaled(flicker_free_bmp, 0, 0);

                flicker_free_bmp.Dispose();
            }
            catch (Exception)
            {
                // Catch unknown error
                Console.WriteLine("Error - InfoPanel OnPaint");
            }
        }

        // Create the rectangle and separator line.
        private void Draw(Graphics graphicsObj)
        {
            // The border uses Width-1 because a 1-pixel rectangle covers one column past its
            // width. The divider runs from x = 7 to Width-14, so width 200 gives 7 to 186.
            try
            {
                // Declare pen for the panel's border.
                Pen borderPen = new Pen(Color.LightGray, 1);

                // Set the default brush color for the panel.
                Brush brush = Brushes.White;

                // Fill the panel with the brush.
                graphicsObj.FillRectangle(brush, 0, 0, this.Width, this.Height);

                // Create a border around the panel.  DrawRectangle accepts 4 arguments: 
                // "X" and "Y" points of the panel's origin, and
                // the "Width" and "Height" of the panel.
                graphicsObj.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);

                // Clean up.
                borderPen.Dispose();

                // Declare pen for the separator line
                Pen sepPen = new Pen(Color.LightGray, 1);

                // Create the separator line
                graphicsObj.DrawLine(sepPen, 7, 60, this.Width - 14, 60);

                // Clean up.
                sepPen.Dispose();
            }
            catch (Exception)
            {
                // Errors here are swallowed, so OnPaint still copies the partly drawn image.
                Console.WriteLine("Error drawing InfoPanel");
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
            // InfoPanel
            // 
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
