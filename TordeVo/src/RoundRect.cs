/*
 * Fills rectangles with semicircular ends on the Graphics given to the constructor, optionally
 * adding a translucent offset copy as a shadow. The constructor turns on anti-aliasing and
 * high-quality compositing on that Graphics, and the setting stays on the caller's object. Each
 * fill builds a path, fills it, then shifts the same path for the shadow and disposes the brushes,
 * matrix and path afterwards.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace TordeVo
{
	public class RoundRect
	{
		private const float m_shadowMoveX = 3;
		private const float m_shadowMoveY = 3;
		private const int m_shadowAlpha = 100;

		private Graphics m_graphics;

		public RoundRect(Graphics graphics)
		{
			m_graphics = graphics;
			graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
		}

		public void FillRoundRectangle(Color fillColor, int x, int y, int width, int height, bool shadow)
		{
			FillRoundRectangle(fillColor, (float) x, (float) y, (float) width, (float) height, shadow);
		}

		public void FillRoundRectangle(Color fillColor, float x, float y, float width, float height, bool shadow)
		{
			System.Drawing.RectangleF roundRect = new System.Drawing.RectangleF(x, y, width, height);
			GraphicsPath roundRectPath = GetRoundedRect(roundRect);
			SolidBrush fillBrush = new SolidBrush(fillColor);

			m_graphics.FillPath(fillBrush, roundRectPath);
				
			//Create a shadow using GraphicsMatrix translate
			if (shadow)
			{
				Matrix shadowTransform = new Matrix();
				shadowTransform.Translate(m_shadowMoveX, m_shadowMoveY);
				roundRectPath.Transform(shadowTransform);

				// The shadow keeps the fill's RGB with alpha 100 of 255. It is painted after the
				// fill, 3 units right and down, so it partly covers the shape.
				SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(m_shadowAlpha, fillColor.R, fillColor.G, fillColor.B));

				m_graphics.FillPath(shadowBrush, roundRectPath);
				shadowBrush.Dispose();
				shadowTransform.Dispose();
			}
			fillBrush.Dispose();
			roundRectPath.Dispose();
		}

		private GraphicsPath GetRoundedRect(RectangleF baseRect)
		{
			GraphicsPath roundRect = new GraphicsPath();
			// Each end cap is a half circle with diameter equal to the height. The right arc's box
			// ends at Right, so x=0, width=100, height=20 covers 0 to 100.
			RectangleF topLeftArc = new RectangleF(baseRect.Left, baseRect.Top, baseRect.Height, baseRect.Height);
			RectangleF topRightArc = new RectangleF(baseRect.Right - baseRect.Height, baseRect.Top, baseRect.Height, baseRect.Height);
            // The arcs start at 90 and 270 degrees and sweep 180 clockwise. The left arc runs from
            // bottom to top, AddArc joins the two tops with a line, and CloseFigure adds the
            // bottom edge.
            roundRect.AddArc(topLeftArc, 90, 180);
            roundRect.AddArc(topRightArc, 270, 180);
            roundRect.CloseFigure();
			
			return roundRect;
		}
	}
}
