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
		public void Press(int x) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0)); }
	}

	static Bitmap painted(UserControl panel)
	{
		panel.Size = new Size(100, 80);
		Bitmap bitmap = new Bitmap(100, 80);
		panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 80));
		return bitmap;
	}

	// A 700 x 218 view at its widest scale: 650 pixels for the day from x = 50, and one source
	// row of 200 pixels below the 18-pixel label strip.
	static DayView shownView(Form form, ArrayList events)
	{
		DayView view = new DayView();
		view.Size = new Size(700, 218);
		view.Plugins = new ArrayList { new iTunesPlugin.OLPlugin() };
		view.setEventsToDraw(events);
		form.ClientSize = view.Size;
		form.Controls.Add(view);
		view.setDayViewSlider(new Trackbar());
		form.Show();
		view.Refresh();
		return view;
	}

	[Fact]
	public void ClickOnABarRaisesEventClickedAndElsewhereViewClickedNoEvent()
	{
		EventHeader noon = new EventHeader();
		noon.Uid = "1";
		noon.Name = "iTunes";
		noon.Date = DateTime.Today.AddHours(12);
		noon.EndDate = DateTime.Today.AddHours(13);
		using (Form form = new Form())
		{
			DayView view = shownView(form, new ArrayList { noon });
			EventHeader clicked = null;
			int noEventClicks = 0;
			view.EventClicked += delegate(EventHeader theEvent, int clicks) { clicked = theEvent; };
			view.ViewClickedNoEvent += delegate { noEventClicks++; };

			int noonX = 50 + 650 / 2;
			view.dayViewMouseDownActionHandler(view, new MouseEventArgs(MouseButtons.Left, 1, noonX + 5, 118, 0));
			Assert.Same(noon, clicked);
			Assert.Equal(0, noEventClicks);

			view.dayViewMouseDownActionHandler(view, new MouseEventArgs(MouseButtons.Left, 1, noonX - 100, 118, 0));
			Assert.Equal(1, noEventClicks);
		}
	}

	[Fact]
	public void SnapshotIsABase64JpegOfTheView()
	{
		using (Form form = new Form())
		{
			DayView view = shownView(form, new ArrayList());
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
		slider.Maximum = 3;
		Assert.Equal(3, slider.Value);
		slider.Minimum = 4;
		Assert.Equal(4, slider.Value);
		Assert.Equal(4, slider.Maximum);
		Assert.Equal(0, raised);

		slider.Maximum = 5;
		slider.Press(54);
		Assert.Equal(4.5f, slider.Value);
		slider.Press(0);
		Assert.Equal(4, slider.Value);
		Assert.Equal(2, raised);
	}
}
