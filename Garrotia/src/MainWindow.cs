/*
 * Runs the application: it polls the plug-ins in m_pluginsArray once at start and then every five
 * seconds, folds each reading into m_events and repaints the day view, which was given that same
 * list to draw. m_lastEventOfPlugin links each plug-in Name to the event it last logged, so an
 * unchanged title stretches one event instead of adding another. Clicks on the day view fill or
 * clear the three info labels. The menu opens the preferences, licence and note windows, and the
 * preferences share m_prefsData, whose block lists filter every poll.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Garrotia.Control;
using Garrotia.Interfaces;
using Garrotia.View;
using TordeVo;

namespace Garrotia
{
	/// <summary>
	/// The main window: polls the active plug-ins, logs what they see as events and shows the
	/// day on the day view, with the zoom slider above it and the clicked event below it.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		private ArrayList m_pluginsArray = new ArrayList();
		private ArrayList m_events = new ArrayList();
		/// <summary>
		/// Keyed by plug-in Name, so plug-ins that report the same Name would extend each other's
		/// events.
		/// </summary>
		private Hashtable m_lastEventOfPlugin = new Hashtable();
		private LicenseController m_licenseController = new LicenseController();
		private PreferencesData m_prefsData = new PreferencesData();
		private PostNote m_postNote = new PostNote();

		private WhitePanel zoomPanel;
		private Trackbar zoomTrackbar;
		private DayView dayView;
		private InfoPanel infoPanel;
		private System.Windows.Forms.Label eventSourceLabel;
		private System.Windows.Forms.Label eventTitleLabel;
		private System.Windows.Forms.Label eventTimeLabel;
		private System.Windows.Forms.Timer pollTimer;
		private System.Windows.Forms.MainMenu mainMenu;

		[STAThread]
		static void Main()
		{
			Application.Run(new MainWindow());
		}

		public MainWindow()
		{
			m_pluginsArray.Add(new iTunesPlugin.OLPlugin());

			InitializeComponent();

			dayView.Plugins = m_pluginsArray;
			dayView.setEventsToDraw(m_events);
			dayView.setDayViewSlider(zoomTrackbar);
			zoomTrackbar.ValueChanged += new EventHandler(dayView.dayViewSliderAction);
			dayView.EventClicked += new DayView.EventClickedHandler(dayView_EventClicked);
			dayView.ViewClickedNoEvent += new DayView.ViewClickedNoEventHandler(dayView_ViewClickedNoEvent);
			m_postNote.NoteObserved += new PostNote.notePostedHandler(postNote_NoteObserved);
			m_postNote.FormClosing += new FormClosingEventHandler(postNote_FormClosing);

			// Polls once at once, so the view has data before the first five-second tick.
			pollPlugins();
			pollTimer.Start();
		}

		private void InitializeComponent()
		{
			this.zoomPanel = new WhitePanel();
			this.zoomTrackbar = new Trackbar();
			this.dayView = new DayView();
			this.infoPanel = new InfoPanel();
			this.eventSourceLabel = new System.Windows.Forms.Label();
			this.eventTitleLabel = new System.Windows.Forms.Label();
			this.eventTimeLabel = new System.Windows.Forms.Label();
			this.pollTimer = new System.Windows.Forms.Timer();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.SuspendLayout();
			// 
			// zoomPanel
			// 
			this.zoomPanel.Controls.Add(this.zoomTrackbar);
			this.zoomPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.zoomPanel.Name = "zoomPanel";
			this.zoomPanel.Size = new System.Drawing.Size(700, 32);
			// 
			// zoomTrackbar
			// 
			this.zoomTrackbar.BackColor = System.Drawing.Color.White;
			this.zoomTrackbar.Location = new System.Drawing.Point(50, 6);
			this.zoomTrackbar.Name = "zoomTrackbar";
			this.zoomTrackbar.Size = new System.Drawing.Size(200, 20);
			// 
			// dayView
			// 
			this.dayView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dayView.Name = "dayView";
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.eventSourceLabel);
			this.infoPanel.Controls.Add(this.eventTitleLabel);
			this.infoPanel.Controls.Add(this.eventTimeLabel);
			this.infoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.Size = new System.Drawing.Size(700, 90);
			// 
			// eventSourceLabel
			// 
			this.eventSourceLabel.BackColor = System.Drawing.Color.White;
			this.eventSourceLabel.Location = new System.Drawing.Point(12, 10);
			this.eventSourceLabel.Name = "eventSourceLabel";
			this.eventSourceLabel.Size = new System.Drawing.Size(660, 18);
			// 
			// eventTitleLabel
			// 
			this.eventTitleLabel.BackColor = System.Drawing.Color.White;
			this.eventTitleLabel.Location = new System.Drawing.Point(12, 34);
			this.eventTitleLabel.Name = "eventTitleLabel";
			this.eventTitleLabel.Size = new System.Drawing.Size(660, 18);
			// 
			// eventTimeLabel
			// 
			this.eventTimeLabel.BackColor = System.Drawing.Color.White;
			this.eventTimeLabel.Location = new System.Drawing.Point(12, 66);
			this.eventTimeLabel.Name = "eventTimeLabel";
			this.eventTimeLabel.Size = new System.Drawing.Size(660, 18);
			// 
			// pollTimer
			// 
			this.pollTimer.Interval = 5000;
			this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add("&Garrotia", new MenuItem[] {
				new MenuItem("Preferences...", new System.EventHandler(this.preferencesMenuItem_Click)),
				new MenuItem("License...", new System.EventHandler(this.licenseMenuItem_Click)),
				new MenuItem("Post Note...", new System.EventHandler(this.postNoteMenuItem_Click))});
			// 
			// MainWindow
			// 
			this.ClientSize = new System.Drawing.Size(700, 400);
			this.Controls.Add(this.dayView);
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.zoomPanel);
			this.Menu = this.mainMenu;
			this.Name = "MainWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Garrotia";
			this.ResumeLayout(true);
		}

		private void pollTimer_Tick(object sender, System.EventArgs e)
		{
			pollPlugins();
		}

		/// <summary>
		/// Polls each active plug-in once. A successful poll extends the plug-in's last event
		/// while it reports the same title, else starts a new event. A poll whose title holds a
		/// blocked keyword, or whose Url holds a blocked web page, is not logged.
		/// </summary>
		private void pollPlugins()
		{
			foreach (OLIPlugin thePlugin in m_pluginsArray)
			{
				// Short-circuit order matters here: Execute runs only for active plug-ins, and
				// isBlocked reads Title and Url only after Execute succeeded.
				if (!thePlugin.Active || !thePlugin.Execute() || isBlocked(thePlugin))
				{
					continue;
				}

				EventHeader lastEvent = (EventHeader) m_lastEventOfPlugin[thePlugin.Name];
				// Example: polls at 10:00:00, 10:00:05 and 10:00:10 with one title give a single
				// event from 10:00:00 to 10:00:10. A new title at 10:00:15 starts a second event,
				// and a later return to the first title starts a third rather than reopening the
				// first.
				if (lastEvent != null && lastEvent.Title == thePlugin.Title)
				{
					lastEvent.EndDate = thePlugin.Date;
				}
				else
				{
					lastEvent = new EventHeader();
					lastEvent.Uid = Guid.NewGuid().ToString();
					lastEvent.Name = thePlugin.Name;
					lastEvent.Title = thePlugin.Title;
					lastEvent.Date = thePlugin.Date;
					// A new event starts with no length, and only later matching polls move
					// EndDate forward.
					lastEvent.EndDate = thePlugin.Date;
					m_events.Add(lastEvent);
					m_lastEventOfPlugin[thePlugin.Name] = lastEvent;
				}
			}
			dayView.Invalidate();
		}

		private bool isBlocked(OLIPlugin thePlugin)
		{
			return containsAny(thePlugin.Title, m_prefsData.keywordsBlockArray)
				|| containsAny(thePlugin.Url, m_prefsData.webPageURLsBlockArray);
		}

		private static bool containsAny(string text, ArrayList blockedEntries)
		{
			foreach (string entry in blockedEntries)
			{
				// Empty entries are skipped because IndexOf with an empty string matches at
				// position 0 and would block every poll. Matching ignores case, so an entry "News"
				// blocks the title "breaking news".
				if (entry.Length > 0 && text.IndexOf(entry, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		private void dayView_EventClicked(EventHeader theEvent, int numberOfClicks)
		{
			eventSourceLabel.Text = theEvent.Name;
			eventTitleLabel.Text = theEvent.Title;
			eventTimeLabel.Text = theEvent.Date.ToShortTimeString() + " - " + theEvent.EndDate.ToShortTimeString();
		}

		private void dayView_ViewClickedNoEvent()
		{
			eventSourceLabel.Text = "";
			eventTitleLabel.Text = "";
			eventTimeLabel.Text = "";
		}

		private void preferencesMenuItem_Click(object sender, System.EventArgs e)
		{
			Preferences prefs = new Preferences(m_licenseController, m_prefsData, m_pluginsArray);
			// When a plug-in is switched on or off in the dialog, the day view is repainted.
			prefs.PluginChangedState += new Preferences.PluginChangedStateHandler(dayView.Invalidate);
			prefs.ShowDialog(this);
			prefs.Dispose();
		}

		private void licenseMenuItem_Click(object sender, System.EventArgs e)
		{
			LicenseForm licenseForm = new LicenseForm(m_licenseController);
			licenseForm.ShowDialog(this);
			licenseForm.Dispose();
		}

		private void postNoteMenuItem_Click(object sender, System.EventArgs e)
		{
			// Modeless: under Mono a kept dialog shown again with ShowDialog can leave this
			// window disabled once it has been ended both by Close() and by Hide().
			m_postNote.Show(this);
		}

		private void postNote_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close by the user becomes a hide, so the single m_postNote stays usable for
			// the next Show. Closes for other reasons, such as the application exiting, go ahead.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				m_postNote.Hide();
			}
		}

		private void postNote_NoteObserved(string theNote, bool associateWithPage)
		{
			Console.WriteLine("Note: " + theNote + " (associate with page: " + associateWithPage + ")");
		}
	}
}
