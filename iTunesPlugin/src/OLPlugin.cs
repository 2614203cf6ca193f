/*
 * Reports the track currently playing in iTunes through the OLIPlugin interface. The constructor
 * sets fixed identity values and loads an embedded icon, and the host reads everything through
 * read-only properties. Each Execute call stamps the time, creates the iTunes application object
 * and copies the current track's name, artist and album into Title, From and Subtitle. Only Active
 * can be changed from outside.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Garrotia.Interfaces;

#endregion

namespace iTunesPlugin
{
    public class OLPlugin : OLIPlugin
    {
        #region Variables

        private Color m_color;
        /// <summary>
        /// Refreshed at the start of every Execute call, even when that call returns false.
        /// </summary>
        private DateTime m_date = DateTime.Now;
        /// <summary>
        /// Strings start empty so the properties never return null; Url, To, Path and Content are
        /// never assigned here and stay empty.
        /// </summary>
        private string m_name = "";
        private string m_title = "";
        private string m_type = "";
        private string m_url = "";
        private string m_subtitle = "";
        private string m_to = "";
        private string m_from = "";
        private string m_path = "";
        private string m_application = "";
        private string m_content = "";
        private string m_version = "";
        private string m_description = "";
        private Bitmap m_image = null;
        private bool m_active = true;

        #endregion

        public OLPlugin()
        {
            m_name = "iTunes";
            m_version = "1.0";
            m_application = "iTunes.exe";
            m_type = "media";
            m_description = "Fetches info about the media playing on iTunes";

            Assembly i_assembly = Assembly.GetExecutingAssembly();
            // The resource name must match the embedded icon exactly, otherwise no stream is found
            // and building the Bitmap fails.
            Stream i_imageStream = i_assembly.GetManifestResourceStream("iTunesPlugin.itunes.tif");
            m_image = new Bitmap(i_imageStream);

            m_color = Color.Green;
        }

        #region OLIPlugin Members

        public DateTime Date
        {
            get { return m_date; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public string Type
        {
            get { return m_type; }
        }

        public string Url
        {
            get { return m_url; }
        }

        public string Subtitle
        {
            get { return m_subtitle; }
        }

        public string To
        {
            get { return m_to; }
        }

        public string From
        {
            get { return m_from; }
        }

        public string Path
        {
            get { return m_path; }
        }

        public string Application
        {
            get { return m_application; }
        }

        public string Content
        {
            get { return m_content; }
        }

        public string Version
        {
            get { return m_version; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public Bitmap Image
        {
            get { return m_image; }
        }

        public Color Color
        {
            get { return m_color; }
        }

        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }


        /// <summary>
        /// Returns true only when a current track was obtained; false when iTunes cannot be
        /// attached or nothing is current.
        /// </summary>
        public bool Execute()
        {
            m_date = DateTime.Now;
            iTunesLib.iTunesAppClass app = null;
			iTunesLib.IITTrack track = null;
		
            try
            {
                app = new iTunesLib.iTunesAppClass();
            }
            catch
            {
                Console.WriteLine("Unable to attach to iTune");
            }
            if (app == null)
            {
                return false;
            }

            // When CurrentTrack is null, reading Name throws and the exception is swallowed, so
            // track stays null and Title, From and Subtitle keep their previous values.
            try
           {
               track = app.CurrentTrack;
                m_title = track.Name;
                m_from = track.Artist;
                m_subtitle = track.Album;
            }
            catch{}
            if (track == null)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
