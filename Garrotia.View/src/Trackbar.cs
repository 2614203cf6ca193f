using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garrotia.Control
{
	/// <summary>
	/// Horizontal slider over a float range. Dragging it with the mouse moves Value and raises
	/// ValueChanged; setting the properties from code raises nothing. Value stays within
	/// Minimum and Maximum, and Maximum is never below Minimum, as with a TrackBar.
	/// </summary>
	public class Trackbar : System.Windows.Forms.UserControl
	{
		private const int mk_thumbWidth = 8;

		private float m_minimum = 0;
		private float m_maximum = 10;
		private float m_value = 0;

		public event EventHandler ValueChanged;

		public Trackbar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public float Minimum
		{
			get { return m_minimum; }
			set
			{
				m_minimum = value;
				m_maximum = Math.Max(m_maximum, value);
				Value = m_value;
			}
		}

		public float Maximum
		{
			get { return m_maximum; }
			set
			{
				m_maximum = value;
				m_minimum = Math.Min(m_minimum, value);
				Value = m_value;
			}
		}

		public float Value
		{
			get { return m_value; }
			set
			{
				m_value = Math.Max(m_minimum, Math.Min(m_maximum, value));
				Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			moveThumbTo(e.X);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left)
			{
				moveThumbTo(e.X);
			}
		}

		private void moveThumbTo(int x)
		{
			float track = Math.Max(1, this.Width - mk_thumbWidth);
			Value = m_minimum + (x - mk_thumbWidth / 2) / track * (m_maximum - m_minimum);
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int middle = this.Height / 2;
			e.Graphics.DrawLine(Pens.DarkGray, mk_thumbWidth / 2, middle, this.Width - mk_thumbWidth / 2, middle);

			float range = m_maximum - m_minimum;
			float x = range > 0 ? (m_value - m_minimum) / range * (this.Width - mk_thumbWidth) : 0;
			e.Graphics.FillRectangle(Brushes.Gray, x, middle - 6, mk_thumbWidth, 12);
		}
	}
}
