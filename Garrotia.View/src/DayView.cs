/*
 * Draws a scrollable one-day timeline with a left column of plugin icons, a top band of hour
 * labels, one horizontal row per active plugin, and each event as a colored bar placed by its
 * start and end time of day. A caller must set Plugins and the zoom slider before the first paint.
 * Each paint rebuilds, in this order, the active plugin list, the 25 hour-line x positions, the
 * plugin-name-to-row table and the rectangle-to-event hit table, because each later step reads the
 * earlier ones. A mouse press picks the reference hour that zooming keeps in view, hit-tests the
 * rectangles from the last paint, raises EventClicked or ViewClickedNoEvent, and repaints. The
 * same drawing routine renders into a bitmap for a base64 JPEG export.
 */
namespace Garrotia.View
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.Reflection;
    using System.Collections;
    using System.ComponentModel;
    using Garrotia.Control;
    using TordeVo;
    using Garrotia.Interfaces;
    
    public class DayView : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// numberOfClicks is the Clicks count of the mouse press whose position fell inside the
        /// event's hit rectangle.
        /// </summary>
        public delegate void EventClickedHandler(EventHeader theEvent, int numberOfClicks);
        public delegate void ViewClickedNoEventHandler();

        /// <summary>
        /// Raised from the mouse-down handler without a null check, so a subscriber must be
        /// attached before the user clicks; the same holds for ViewClickedNoEvent.
        /// </summary>
        public event EventClickedHandler EventClicked;
		public event ViewClickedNoEventHandler ViewClickedNoEvent;

        // Required - designer variable.
        private System.ComponentModel.Container m_components = null;
		
		// GUI variables
        private Trackbar            m_dayViewSlider = null;
		/// <summary>
		/// Pixels per minute of the time axis, read back from the slider on every paint; when it
		/// equals the minimum value the whole day fits the width.
		/// </summary>
		private float m_timeViewZoomFactor = 0;
		/// <summary>
		/// Hour index 0 to 23 chosen by the last mouse press; at zooms above the minimum the axis
		/// shifts left so this hour stays in view, filling the whole axis width at maximum zoom.
		/// </summary>
		private int m_timeScaleReference = 0;
		/// <summary>
		/// Pixels per minute that fit 1440 minutes into the width right of the icon column; for a
		/// 530 wide control that is 480 / 1440 = 0.333.
		/// </summary>
		private float m_timeViewZoomSliderMinValue = 0;
		/// <summary>
		/// Pixels per minute that fit one hour into the same width; for a 530 wide control that is
		/// 480 / 60 = 8.
		/// </summary>
		private float m_timeViewZoomSliderMaxValue = 0;
        /// <summary>
        /// Tile drawn repeatedly across the label band of the reference hour.
        /// </summary>
        private Bitmap              m_hourBackHiliteImage = null;
		/// <summary>
		/// X of the lines for hours 0 to 24, written by Draw and read by drawEvents and the click
		/// handler; entry 0 is fixed at the icon column edge and entry 24 at the drawn width.
		/// </summary>
		private float[] m_hourLineXCoord = new float[25];
		private static int mk_minutesInHourView = 60;
		private static int mk_minutesInDayView = 1440;
		/// <summary>
		/// Width of the left icon column; the time axis starts at this x.
		/// </summary>
		private static int mk_viewIconOffset = 50;
		private static int mk_appIconDimension = 32;
		/// <summary>
		/// Height of the hour label band; plugin rows start below it.
		/// </summary>
		private static int mk_topLabelOffset = 18;
		/// <summary>
		/// Row height below which the content is stretched and scrolled instead of squeezed.
		/// </summary>
		private static int mk_minHeightPerSource = 80;

        // interval variables
        private ArrayList m_activePlugins = new ArrayList();
        /// <summary>
        /// All plugins; Draw copies those whose Active is set into m_activePlugins, whose order
        /// sets the top-to-bottom row order.
        /// </summary>
        private ArrayList m_pluginsArray;
		/// <summary>
		/// Plugin name to the bottom y of its row, holding only active plugins with an image;
		/// events whose Name is not a key are not drawn.
		/// </summary>
		private Hashtable m_sourcesYCoordHashtable = new Hashtable();
		/// <summary>
		/// Next vertical lane given to an unseen event Uid, cycling 0, 1, 2, -2, -1 and back to 0.
		/// </summary>
		private int m_eventCurrentYOffset = 0;
		/// <summary>
		/// Event Uid to its lane; never cleared, so an event keeps its lane across repaints.
		/// </summary>
		private Hashtable m_eventYOffsetHashtable = new Hashtable();
		/// <summary>
		/// Hit rectangle to event, rebuilt on each drawEvents call and read by the click handler.
		/// </summary>
		private Hashtable m_eventLocation = new Hashtable();
		ArrayList m_eventsToDraw = null;
		/// <summary>
		/// Event drawn with selection markers, set or cleared by the click handler.
		/// </summary>
		EventHeader m_eventSelected = null;


        // public operations
        public DayView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Option settings for better rendering.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Double buffering with all painting in WM_PAINT avoids flicker; ResizeRedraw repaints
			// on resize, so the zoom limits, which depend on width, are recomputed.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

            this.MouseDown += new MouseEventHandler(dayViewMouseDownActionHandler);

            // Load images
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream("Garrotia.View.hourbackhilite.bmp");
            m_hourBackHiliteImage = new Bitmap(stream);
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (m_components != null)) m_components.Dispose();	
            base.Dispose(disposing);
		}

        /// <summary>
        /// Only a setter; the list is read on every paint and must be set before the first one.
        /// </summary>
        public ArrayList Plugins
        {
            set
            {
                m_pluginsArray = value;
            }
        }

		/// <summary>
		/// No repaint is requested here; the list is drawn at the next paint.
		/// </summary>
		public void setEventsToDraw( ArrayList eventsToDraw )
		{
			m_eventsToDraw = eventsToDraw;
		}

		public void setDayViewSlider( Trackbar theSlider )
		{
			m_dayViewSlider = theSlider;
			
			// Sets the slider range from the current width and starts it at the minimum, so the
			// first paint shows the whole day; Draw recomputes the same limits on every paint as
			// the width changes.
			m_timeViewZoomSliderMinValue = (float) (this.Width-mk_viewIconOffset) / mk_minutesInDayView;
			m_timeViewZoomSliderMaxValue = (float) (this.Width-mk_viewIconOffset) / mk_minutesInHourView;

			m_dayViewSlider.Minimum = m_timeViewZoomSliderMinValue;
			m_dayViewSlider.Maximum = m_timeViewZoomSliderMaxValue;
			m_dayViewSlider.Value = m_timeViewZoomSliderMinValue;
		}

        public void dayViewSliderAction( System.Object sender, System.EventArgs e )
        {
            // Draw reads the slider value again itself; Invalidate schedules the repaint that
            // applies the new zoom.
            m_timeViewZoomFactor = m_dayViewSlider.Value;
			this.Invalidate();
        }

		private void InitializeComponent()
		{
			this.Name = "DayView";
			this.Size = new System.Drawing.Size(368, 184);
            
		}

		protected override void OnPaint(PaintEventArgs e)
		{
            // Try catch to try and catch some Microsoft exceptions..

			try
			{
                Matrix orgTransform = e.Graphics.Transform;
                // AutoScrollPosition is zero or negative, so translating by it moves the content
                // up as the view scrolls; the original transform is restored afterwards.
                e.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);

				base.OnPaint(e);
                this.Draw(e.Graphics, true);

                e.Graphics.Transform = orgTransform;
			}
			catch
			{
				Console.WriteLine("Error - OnPaint");
			}
		}

		/// <summary>
		/// drawBorder is false only for the snapshot, where no border is drawn and the width is not
		/// narrowed for a scrollbar.
		/// </summary>
		private void Draw(Graphics graphicsObj, Boolean drawBorder)
		{
			try
			{
                // Rebuilt on each paint, so changing a plugin's Active takes effect at the next
                // repaint; a null Plugins list throws here and the catch below ends the paint.
                m_activePlugins.Clear();
                foreach (OLIPlugin thePlugin in m_pluginsArray)
                {
                    if (thePlugin.Active)
                    {
                        m_activePlugins.Add(thePlugin);
                    }
                }

                int theHeight = this.Height;
				int theWidth = this.Width;
				
				// Labels
				int presentHeight = theHeight-mk_topLabelOffset;
				// Example: a height of 184 with two active plugins gives (184 - 18) / 2 = 83 per
				// row, enough to skip stretching; with three plugins it gives 55, so the content
				// grows to 80 * 3 + 18 = 258 and scrolls.
				int theSourceHeight = presentHeight;
                if (m_activePlugins.Count > 0)
                {
                    theSourceHeight = presentHeight / m_activePlugins.Count;
                }

				if(theSourceHeight < mk_minHeightPerSource)
				{
                    if (m_activePlugins.Count > 0)
                    {
                        theHeight = mk_minHeightPerSource * m_activePlugins.Count + mk_topLabelOffset;
                    }

					if(drawBorder)
					{
						// Leaves 16 pixels for the vertical scrollbar that the taller content
						// brings.
						theWidth -= 16;
					}
				}
				
                // Only the height scrolls; a minimum width of 0 means no horizontal scrolling,
                // which is why the click x needs no scroll correction.
                this.AutoScrollMinSize = new Size(0, theHeight);

				// The limits are recomputed from the possibly narrowed width, so resizing moves
				// the slider range; the zoom factor is then read back from the slider.
				m_timeViewZoomSliderMinValue = (float) (theWidth-mk_viewIconOffset) / mk_minutesInDayView;
                m_timeViewZoomSliderMaxValue = (float) (theWidth - mk_viewIconOffset) / mk_minutesInHourView;

				m_dayViewSlider.Minimum = m_timeViewZoomSliderMinValue;
				m_dayViewSlider.Maximum = m_timeViewZoomSliderMaxValue;
				m_timeViewZoomFactor = m_dayViewSlider.Value;
				
				// White Background + Border
				System.Drawing.Brush backBrushWhite = System.Drawing.Brushes.White;
				graphicsObj.FillRectangle(backBrushWhite, 0, 0, theWidth, theHeight);
				
				if(drawBorder)
				{
					Pen borderPen = new Pen(Color.LightGray, 1);
					graphicsObj.DrawRectangle(borderPen, 0, 0, theWidth-1, theHeight-1);
					borderPen.Dispose();
				}
			
				Pen topLabelPen = new Pen(Color.LightGray, 1);
				graphicsObj.DrawLine(topLabelPen, 0, mk_topLabelOffset, theWidth, mk_topLabelOffset);
				topLabelPen.Dispose();

				
				// Separator bars
				Pen barPen = new Pen(Color.LightGray, 1);
				graphicsObj.DrawLine(barPen, mk_viewIconOffset, 0, mk_viewIconOffset, theHeight);

				// First and last hour lines will always be static
				// since we are not zooming beyond 24 hour period.
				
				m_hourLineXCoord[0] = mk_viewIconOffset;
				m_hourLineXCoord[24] = theWidth;

				// At minimum zoom hour i sits at 50 + i * (width - 50) / 24; otherwise the shift
				// full / ratio * (zoom - min) grows linearly from 0 to ref * (width - 50), so at
				// maximum zoom hour i lands at 50 + (i - ref) * (width - 50). Example with width
				// 530 and ref 3: minimum zoom puts hour 3 at 110, and maximum zoom puts hour 3 at
				// 50 and hour 4 at 530.
				for(int i=1; i<24; i++)
				{
					float presentRefTime = 0;
					float fromRef = 0;
					float full = 0;
					float ratio = 0;
					float minutesValue = 0;
                
                
					if(m_timeViewZoomFactor == m_timeViewZoomSliderMinValue)
					{
						presentRefTime = (mk_minutesInHourView*m_timeViewZoomFactor)*i;
						minutesValue = presentRefTime + mk_viewIconOffset;
					}
					else
					{
						fromRef = (mk_minutesInHourView*m_timeViewZoomFactor)*i;
                        full = ((m_timeScaleReference) * (theWidth - mk_viewIconOffset));
                        ratio = m_timeViewZoomSliderMaxValue - m_timeViewZoomSliderMinValue;

						float normalizedTimeViewZoomFactor = m_timeViewZoomFactor - m_timeViewZoomSliderMinValue;
						minutesValue = fromRef - (full / ratio) * (normalizedTimeViewZoomFactor);
						minutesValue += mk_viewIconOffset;
					}
				
					m_hourLineXCoord[i] = minutesValue;

					// Lines shifted onto or left of the icon column are computed but not drawn.
					if(minutesValue > mk_viewIconOffset)
					{
						graphicsObj.DrawLine(barPen, minutesValue, 0, minutesValue, theHeight);
					}
				}

                barPen.Dispose();

				// Determine width of time scales
				float timeMinWidth = 0;
                
				// Only the reference hour's label band gets the tiles and sets timeMinWidth; that
				// width later picks the label style and the background fill width.
				for(int i=1; i<25; i++)
				{
					// At max zoom.. highlight new time
					if(m_timeScaleReference == i-1)
					{
						timeMinWidth = m_hourLineXCoord[i]-m_hourLineXCoord[i-1];
						// Tiles 6 wide are laid at steps of 4 from both ends inward; a 20 pixel
						// hour gives 3 tiles on each side, at x0, x0 + 4, x0 + 8 and x1 - 6, x1 -
						// 10, x1 - 14.
						int repeatNum = (int) (timeMinWidth /6);
						float tempXOffset = m_hourLineXCoord[i-1];
						
						for (int j=0; j<repeatNum; j++)
						{
                            graphicsObj.DrawImage(m_hourBackHiliteImage, tempXOffset, 1, 6, mk_topLabelOffset);
							tempXOffset += 4;
						}

						tempXOffset = m_hourLineXCoord[i] - 6;
						for (int j=0; j<repeatNum; j++)
						{
							graphicsObj.DrawImage( m_hourBackHiliteImage, tempXOffset, 1, 6, mk_topLabelOffset);
							tempXOffset -= 4;
						}
					}
				}
				
				// Background Fill
				System.Drawing.Brush backBrush = System.Drawing.Brushes.WhiteSmoke;
				// Shades the reference hour's column below the label band, inset one pixel from
				// its lines.
				graphicsObj.FillRectangle(backBrush, m_hourLineXCoord[m_timeScaleReference] + 1, mk_topLabelOffset + 1, timeMinWidth -2, theHeight - mk_topLabelOffset - 2);
				
			
				// Time labels
                Font hourLabelFont = new System.Drawing.Font(this.Font.Name, 7, FontStyle.Regular);
				for(int i=0; i<24; i++)
				{
					string displayText;
                    
					// Bare numbers replace the am and pm suffix when the reference hour is 30
					// pixels wide or less; at minimum zoom on a 530 wide control each hour is 20
					// wide, so the labels are bare numbers.
					if(timeMinWidth > 30)
					{
						if(i == 0)
						{
							displayText = "12am";
						}
						else if(i < 12)
						{
							displayText = System.Convert.ToString(i) + "am";
						}
						else if(i == 12)
						{
							displayText = "12pm";
						}
						else
						{
							displayText = System.Convert.ToString(i-12) + "pm";
						}
					}
					else
					{
						if(i == 0)
						{
							displayText = "12";
						}
						else if(i < 12)
						{
							displayText = System.Convert.ToString(i);
						}
						else if(i == 12)
						{
							displayText = "12";
						}
						else
						{
							displayText = System.Convert.ToString(i-12);
						}
					}
				
					// At minimum zoom with a reference hour past 0, the label for hour 0 is not
					// drawn.
					if(i == 0 && m_timeViewZoomFactor == m_timeViewZoomSliderMinValue && m_timeScaleReference > 0)
					{
					}
					else 
					{
						// Labels whose position falls inside the icon column are skipped.
						if(m_hourLineXCoord[i]+3 > mk_viewIconOffset)
						{
							graphicsObj.DrawString(displayText, hourLabelFont, System.Drawing.Brushes.Black, m_hourLineXCoord[i]+3, mk_topLabelOffset-13);
						}
					}
				}
				hourLabelFont.Dispose();

				// Source Labels		
                
                if(m_activePlugins.Count == 0)
                {
                    // With no active plugins there are no rows, so no events are drawn either.
                    return;
                }

                presentHeight = theHeight-mk_topLabelOffset;
				// theHeight here is the stretched height when rows hit the minimum, so each row is
				// then exactly 80 high.
				theSourceHeight = presentHeight/m_activePlugins.Count;
                

				Pen barPen2 = new Pen(Color.LightGray, 1);
				
				for(int i=1; i<m_activePlugins.Count; i++)
				{
					int yPos = theSourceHeight*i + mk_topLabelOffset;
					graphicsObj.DrawLine(barPen2, 0, yPos, theWidth, yPos);
				}
				
				barPen2.Dispose();
				// Cleared before refilling; Add throws on a second active plugin with the same
				// Name, and the outer catch then ends the paint before any event is drawn.
				m_sourcesYCoordHashtable.Clear();

                for (int i = 1; i <= m_activePlugins.Count; i++)
                {
                    OLIPlugin thePlugin = (OLIPlugin)m_activePlugins[i - 1];
                    if (thePlugin.Image != null)
                    {
                        // sectionYPos is the row's bottom edge, and the icon is centred both in
                        // the row and in the icon column; with a row height of 83 the first row's
                        // bottom is 101, and its icon sits at x 9, y 101 - 41 - 16 = 44.
                        int sectionYPos = theSourceHeight * i + mk_topLabelOffset;
                        int yPos = sectionYPos - theSourceHeight / 2 - mk_appIconDimension / 2;
                        int xPos = mk_viewIconOffset / 2 - mk_appIconDimension/2;
                        // Plugins without an image get no entry, so their events are never drawn.
                        m_sourcesYCoordHashtable.Add(thePlugin.Name, sectionYPos);
                        graphicsObj.DrawImage(thePlugin.Image, xPos, yPos, mk_appIconDimension, mk_appIconDimension);
                    }
                }

				// Events are drawn last so that the row table and hour lines from this paint are
				// already in place.
				drawEvents( graphicsObj );
			}
			catch
			{
				Console.WriteLine("Error drawing day view");
			}
		}

		/// <summary>
		/// Maps each event's time of day to x with the same formula Draw uses for hour lines,
		/// places the bar in its plugin's row and lane, and records a hit rectangle; the date part
		/// of Date and EndDate is ignored.
		/// </summary>
		public void drawEvents( Graphics graphicsObj )
		{
            try
            {
                if (m_eventsToDraw != null)
                {
                    // Cleared here so hit-testing reflects only the last drawing, including one
                    // made by GrabSnapshot.
                    m_eventLocation.Clear();

                    for (int i = 0; i < m_eventsToDraw.Count; i++)
                    {
                        EventHeader tempEventHeader = ((EventHeader)(m_eventsToDraw[i]));

                        DateTime theDate = tempEventHeader.Date;
                        DateTime theEndDate = tempEventHeader.EndDate;

                        // Check if event should be drawn
                        if (m_sourcesYCoordHashtable.Contains(tempEventHeader.Name))
                        {
                            // Minute of the day, 0 to 1439; for example 9:30 is 570, which at
                            // minimum zoom on a 530 wide control gives x = 570 / 3 + 50 = 240.
                            int minuteOfDate = theDate.Hour * mk_minutesInHourView + theDate.Minute;
                            int minuteOfEndDate = theEndDate.Hour * mk_minutesInHourView + theEndDate.Minute;

                            float fromZeroReference = 0;
                            if (m_timeViewZoomFactor == m_timeViewZoomSliderMinValue)
                            {
                                fromZeroReference = minuteOfDate * m_timeViewZoomFactor + mk_viewIconOffset;
                            }
                            else
                            {
                                float fromRef = minuteOfDate * m_timeViewZoomFactor;
                                // Hour 24's line holds the width Draw used, which it may have narrowed
                                // by 16 for the scrollbar, so bars stay on the hour lines.
                                float full = (m_timeScaleReference) * (m_hourLineXCoord[24] - mk_viewIconOffset);
                                float ratio = m_timeViewZoomSliderMaxValue - m_timeViewZoomSliderMinValue;

                                float normalizedTimeViewZoomFactor = m_timeViewZoomFactor - m_timeViewZoomSliderMinValue;
                                fromZeroReference = fromRef - ((full / ratio) * normalizedTimeViewZoomFactor);
                                fromZeroReference += mk_viewIconOffset;
                            }

                            float eventEndXcoord = 0;
                            if (m_timeViewZoomFactor == m_timeViewZoomSliderMinValue)
                            {
                                eventEndXcoord = minuteOfEndDate * m_timeViewZoomFactor + mk_viewIconOffset;
                            }
                            else
                            {
                                float fromRef = minuteOfEndDate * m_timeViewZoomFactor;
                                float full = (m_timeScaleReference) * (m_hourLineXCoord[24] - mk_viewIconOffset);
                                float ratio = m_timeViewZoomSliderMaxValue - m_timeViewZoomSliderMinValue;

                                float normalizedTimeViewZoomFactor = m_timeViewZoomFactor - m_timeViewZoomSliderMinValue;
                                eventEndXcoord = fromRef - ((full / ratio) * normalizedTimeViewZoomFactor);
                                eventEndXcoord += mk_viewIconOffset;
                            }

                            float eventWidth = eventEndXcoord - fromZeroReference;
                            // A bar narrower than one pixel, including one whose end time of day
                            // is earlier than its start, is widened to 2.
                            if (eventWidth < 1)
                            {
                                eventWidth = 2;
                            }



                            int yOffset = 0;

                            // Lanes are handed out in order of first appearance; the fourth new
                            // event gets -2 and the sixth wraps back to 0.
                            if (!m_eventYOffsetHashtable.ContainsKey(tempEventHeader.Uid))
                            {
                                yOffset = m_eventCurrentYOffset;
                                m_eventCurrentYOffset++;

                                if (m_eventCurrentYOffset == 3)
                                {
                                    m_eventCurrentYOffset = -2;
                                }

                                m_eventYOffsetHashtable.Add(tempEventHeader.Uid, yOffset);
                            }
                            else
                            {
                                yOffset = (int)m_eventYOffsetHashtable[tempEventHeader.Uid];
                            }

                            int sourceBottomYCoord = (int)m_sourcesYCoordHashtable[tempEventHeader.Name];

                            // AutoScrollMinSize height is the possibly stretched height set by
                            // Draw, so this row height matches the rows Draw laid out.
                            int presentHeight = AutoScrollMinSize.Height - mk_topLabelOffset;
                            int theSourceHeight = presentHeight / m_activePlugins.Count;

                            int yPosition = sourceBottomYCoord - (theSourceHeight / 2);
                            // Lanes are a seventh of the row apart around its middle; a row of 83
                            // gives steps of 11, so lanes run from 22 above to 22 below the
                            // middle.
                            int yPosition1 = yPosition + yOffset * (theSourceHeight / 7);

                            // Draw Event

                            System.Drawing.Color     theColor = Color.Gray;
                            // Gray is kept when no active plugin matches; with several matches,
                            // the last one's color wins.
                            for (int j = 0; j < m_activePlugins.Count; j++)
                            {
                                OLIPlugin thePlugin = (OLIPlugin)m_activePlugins[j];
                                if (tempEventHeader.Name.CompareTo(thePlugin.Name) == 0)
                                {
                                    theColor = thePlugin.Color;
                                }
                            }

                            // Bars starting at or left of the icon column edge are neither drawn
                            // nor clickable.
                            if (fromZeroReference > mk_viewIconOffset)
                            {
                                RoundRect theRoundRect = new RoundRect(graphicsObj);
                                theRoundRect.FillRoundRectangle(theColor, fromZeroReference, yPosition1, eventWidth, 5, false);

                                // Draw line boundaries for EventHeader selection.
                                if (tempEventHeader == m_eventSelected)
                                {
                                    drawSelectionMarkers(graphicsObj, fromZeroReference, yPosition1, eventWidth, 5);
                                }

                                // The rectangle pads the 5 high bar by 5 on the left, right, top
                                // and bottom, giving a height of 15, in content coordinates before
                                // the scroll translation.
                                Rectangle theRect = new Rectangle((int)fromZeroReference - 5, yPosition1 - 5,
                                                                  (int)eventWidth + 10, 10 + 5);

                                // Of two events with identical rectangles only the first is kept,
                                // so only it can be clicked.
                                if (!m_eventLocation.ContainsKey(theRect))
                                {
                                    m_eventLocation.Add(theRect, tempEventHeader);
                                }
                            }
                        }
                    }
                }
            }
            catch (ArgumentNullException ane)
            {
                Console.WriteLine(ane.Message);
            }
            catch (ArgumentException ae)
            {
                Console.WriteLine(ae.Message);
            }
            catch
            {
                Console.WriteLine("Unknown error drawing events");
            }

		}

		/// <summary>
		/// Puts 4 by 4 squares at the four corners of a bar 5 high; the left squares touch the bar,
		/// and the right ones sit 5 pixels past its end.
		/// </summary>
		private void drawSelectionMarkers(Graphics graphicsObj, float x, float y, float width, float height)
		{
            try
            {
                System.Drawing.Brush brushObj = System.Drawing.Brushes.DarkGray;

                graphicsObj.FillRectangle(brushObj, x - 4, y - 4, 4, 4);
                graphicsObj.FillRectangle(brushObj, x - 4, y + 5, 4, 4);

                graphicsObj.FillRectangle(brushObj, x + width + 5, y - 4, 4, 4);
                graphicsObj.FillRectangle(brushObj, x + width + 5, y + 5, 4, 4);
            }
            catch 
            {
                Console.WriteLine("Unknown error in drawSelectionMarker");
            }
		}

		/// <summary>
		/// Uses the hour lines and hit rectangles of the last paint, so it needs at least one paint
		/// before it.
		/// </summary>
		public void dayViewMouseDownActionHandler(Object sender, MouseEventArgs theEvent)
		{
			int index = 0;
			for( ; index < m_hourLineXCoord.Length-1; index++ )
			{
				// Reads index+1, so the loop stops at the last hour line.
				if(m_hourLineXCoord[index+1] > theEvent.X)
				{
					m_timeScaleReference = index;
					break;
				}
			}
			
			if(theEvent.X > m_hourLineXCoord[m_hourLineXCoord.Length-1])
			{
				// Right of the last hour line picks the last hour, 23.
				m_timeScaleReference = m_hourLineXCoord.Length-2;
			}

            ICollection theRectCollection = m_eventLocation.Keys;

            EventHeader theHeader = null;
            foreach (Rectangle theRect in theRectCollection)
            {
                // The y is shifted by the scroll offset into the content coordinates the
                // rectangles were recorded in; x needs no shift because there is no horizontal
                // scrolling.
                if (theRect.Contains(theEvent.X, theEvent.Y + (this.AutoScrollPosition.Y) * -1))
                {  
                    theHeader = (EventHeader)m_eventLocation[theRect];

                    m_eventSelected = theHeader;
			        // When rectangles overlap, only the first match in Hashtable order is
			        // reported.
			        this.EventClicked( theHeader, theEvent.Clicks );
			        break;
                }
            }

			if(theHeader == null)
			{
                m_eventSelected = null;
				// Invoked without a null check, as is EventClicked.
				ViewClickedNoEvent();
			}

			// Repaints so the new reference hour, highlight and selection appear.
			this.Invalidate();
		}

		/// <summary>
		/// Creating the bitmap from the control's Graphics gives it the screen resolution; the
		/// rendering has no border and no scroll offset, and content taller than the control is cut
		/// off.
		/// </summary>
		private Bitmap GrabSnapshot()
		{
			Graphics g = this.CreateGraphics();
		
			Bitmap bitmap1 = new Bitmap(this.Width, this.Height, g);
			g.Dispose();
			g = Graphics.FromImage(bitmap1);
			
			Draw(g, false);
			g.Dispose();

			return bitmap1;
		}

		/// <summary>
		/// Returns the snapshot as a base64 string of JPEG bytes; the bitmap is disposed once it is
		/// encoded.
		/// </summary>
		public string FetchViewAsBase64()
		{
            Bitmap theBitmap = GrabSnapshot();

			string dataSent = null;
			using (MemoryStream ms = new MemoryStream())
            {
                theBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                dataSent = Convert.ToBase64String(ms.ToArray());
            }
			theBitmap.Dispose();
			
			return dataSent;
		}

	}
}
