using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Garrotia.Control;
using Garrotia.View;
using TordeVo;
using Xunit;

public class DayViewTests
{
	class DraggableTrackbar : Trackbar
	{
		/// <summary>
		/// OnMouseDown is protected, so a subclass is the way to press without a real mouse.
		/// </summary>
		public void Press(int x) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0)); }
	}

	static Bitmap painted(UserControl panel)
	{
		panel.Size = new Size(100, 80);
		Bitmap bitmap = new Bitmap(100, 80);
		panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 80));
		return bitmap;
	}

	// A 700 x 218 view at its widest scale: 650 pixels for the day from x = 50, and below the
	// 18-pixel label strip one row of 200 pixels for one source.
	static DayView newView(ArrayList events, params object[] sources)
	{
		DayView view = new DayView();
		view.Size = new Size(700, 218);
		view.Plugins = new ArrayList(sources);
		view.setEventsToDraw(events);
		view.setDayViewSlider(new Trackbar());
		return view;
	}

	static DayView shown(Form form, DayView view)
	{
		form.Controls.Clear();
		form.ClientSize = view.Size;
		form.Controls.Add(view);
		form.Show();
		// Refresh paints at once, so the view knows its hour lines before the test clicks.
		view.Refresh();
		return view;
	}

	static EventHeader iTunesEvent(double fromHour, double toHour)
	{
		EventHeader theEvent = new EventHeader();
		theEvent.Uid = fromHour.ToString();
		theEvent.Name = "iTunes";
		theEvent.Date = DateTime.Today.AddHours(fromHour);
		theEvent.EndDate = DateTime.Today.AddHours(toHour);
		return theEvent;
	}

	static void click(DayView view, int x, int y)
	{
		// Calls the public handler directly instead of sending a mouse message.
		view.dayViewMouseDownActionHandler(view, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
	}

	[Fact]
	public void ClickOnABarRaisesEventClickedAndElsewhereViewClickedNoEvent()
	{
		EventHeader noon = iTunesEvent(12, 13);
		using (Form form = new Form())
		{
			DayView view = newView(new ArrayList { noon }, new iTunesPlugin.OLPlugin());
			EventHeader clicked = null;
			int noEventClicks = 0;
			view.EventClicked += delegate(EventHeader theEvent, int clicks) { clicked = theEvent; };
			view.ViewClickedNoEvent += delegate { noEventClicks++; };

			// Before the first paint no hour line is known yet; the view still paints after.
			click(view, 10, 5);
			Assert.Equal(1, noEventClicks);
			shown(form, view);

			// Noon lies halfway across the 650-pixel day, at x = 375; y = 118 is the middle of the
			// one 200-pixel row.
			int noonX = 50 + 650 / 2;
			click(view, noonX + 5, 118);
			Assert.Same(noon, clicked);
			Assert.Equal(1, noEventClicks);

			// 100 pixels left of noon is about 8:18 at 27.1 pixels an hour, where there is no
			// event.
			click(view, noonX - 100, 118);
			Assert.Equal(2, noEventClicks);

			// The bar ends at 13:00, 27 pixels right of noon.
			Bitmap drawn = new Bitmap(700, 218);
			view.DrawToBitmap(drawn, new Rectangle(0, 0, 700, 218));
			// x = noon + 20 lies inside the bar and x = noon + 30 lies past its end.
			Assert.NotEqual(Color.White.ToArgb(), drawn.GetPixel(noonX + 20, 120).ToArgb());
			Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(noonX + 30, 120).ToArgb());

			// Three sources need 80-pixel rows and scrolling, which takes 16 pixels off the width:
			// 634 pixels for the day, 26.4 an hour. With 12:00 picked and the view fully zoomed in,
			// that hour fills them and 12:30 lies in the middle.
			EventHeader halfPast = iTunesEvent(12.5, 12.75);
			view = shown(form, newView(new ArrayList { halfPast },
				new iTunesPlugin.OLPlugin(), new FakePlugin("A", true), new FakePlugin("B", true)));
			view.EventClicked += delegate(EventHeader theEvent, int clicks) { clicked = theEvent; };
			view.ViewClickedNoEvent += delegate { noEventClicks++; };
			// x = 50 + 317 + 10 = 377 falls inside the 12:00 hour on the label strip, which picks
			// that hour.
			click(view, 50 + 12 * 634 / 24 + 10, 5);
			Trackbar slider = (Trackbar) Support.Field(view, "m_dayViewSlider");
			slider.Value = slider.Maximum;
			view.Refresh();
			// x = 372 is just right of the middle; y = 60 lies in the first 80-pixel row, below
			// the 18-pixel strip.
			click(view, 50 + 634 / 2 + 5, 60);
			Assert.Same(halfPast, clicked);
		}
	}

	[Fact]
	public void SnapshotIsABase64JpegOfTheView()
	{
		using (Form form = new Form())
		{
			DayView view = shown(form, newView(new ArrayList(), new iTunesPlugin.OLPlugin()));
			byte[] data = Convert.FromBase64String(view.FetchViewAsBase64());
			using (Image image = Image.FromStream(new MemoryStream(data)))
			{
				Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
				Assert.Equal(view.Size, image.Size);
			}
		}
	}

	[Fact]
	public void PanelsPaintWhiteInsideALightGreyBorder()
	{
		int lightGrey = Color.LightGray.ToArgb();
		Bitmap white = painted(new WhitePanel());
		Bitmap info = painted(new InfoPanel());
		foreach (Bitmap panel in new Bitmap[] { white, info })
		{
			Assert.Equal(lightGrey, panel.GetPixel(0, 40).ToArgb());
			Assert.Equal(lightGrey, panel.GetPixel(99, 79).ToArgb());
			Assert.Equal(Color.White.ToArgb(), panel.GetPixel(50, 30).ToArgb());
		}
		Assert.Equal(Color.White.ToArgb(), white.GetPixel(50, 60).ToArgb());
		Assert.Equal(lightGrey, info.GetPixel(50, 60).ToArgb());
	}

	[Fact]
	public void TrackbarKeepsValueInRangeAndRaisesOnlyWhenDragged()
	{
		DraggableTrackbar slider = new DraggableTrackbar();
		slider.Width = 108;
		int raised = 0;
		slider.ValueChanged += delegate { raised++; };

		slider.Minimum = 1;
		slider.Maximum = 5;
		slider.Value = 9;
		Assert.Equal(5, slider.Value);
		// Lowering Maximum below Value clamps Value; raising Minimum above Maximum lifts Maximum
		// to 4 as well.
		slider.Maximum = 3;
		Assert.Equal(3, slider.Value);
		slider.Minimum = 4;
		Assert.Equal(4, slider.Value);
		Assert.Equal(4, slider.Maximum);
		Assert.Equal(0, raised);

		slider.Maximum = 5;
		// Width 108 leaves a 100-pixel track: (54 - 4) / 100 = 0.5 of the range 4 to 5 gives 4.5.
		slider.Press(54);
		Assert.Equal(4.5f, slider.Value);
		// x = 0 gives 4 - 0.04, which is clamped to Minimum.
		slider.Press(0);
		Assert.Equal(4, slider.Value);
		Assert.Equal(2, raised);
	}
}
