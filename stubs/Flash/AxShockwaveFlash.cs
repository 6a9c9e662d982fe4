/*
 * Stand-in for the Flash Player ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash) and its
 * FlashCall event types, with only the members the program uses. It is a plain control that
 * draws the movie address, the FlashVars and the last value the page returned. Like the movie
 * on load, once Movie is set and the control has its window it asks its page for the start
 * settings: it raises FlashCall with the ExternalInterface request
 * <invoke name="requestParams" returntype="xml"><arguments></arguments></invoke>, and the page's
 * answer comes back through SetReturnValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class _IShockwaveFlashEvents_FlashCallEvent
    {
        public string request;

        public _IShockwaveFlashEvents_FlashCallEvent(string request)
        {
            this.request = request;
        }
    }

    public delegate void _IShockwaveFlashEvents_FlashCallEventHandler(object sender, _IShockwaveFlashEvents_FlashCallEvent e);

    public class AxShockwaveFlash : Control, ISupportInitialize
    {
        private const string RequestParams = "<invoke name=\"requestParams\" returntype=\"xml\"><arguments></arguments></invoke>";

        private string m_Movie = string.Empty;
        private bool m_bMovieLoaded;
        // 页面最后一次返回给影片的值
        private string m_ReturnValue;

        public event _IShockwaveFlashEvents_FlashCallEventHandler FlashCall;

        public string FlashVars { get; set; }

        public string Movie
        {
            get { return m_Movie; }
            set
            {
                m_Movie = value;
                m_bMovieLoaded = false;
                Invalidate();
                LoadMovie();
            }
        }

        public void SetReturnValue(string value)
        {
            m_ReturnValue = value;
            Invalidate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            LoadMovie();
        }

        // The movie asks for its settings once per Movie, when the control is on screen.
        private void LoadMovie()
        {
            if (m_bMovieLoaded || !IsHandleCreated || string.IsNullOrEmpty(m_Movie))
            {
                return;
            }
            m_bMovieLoaded = true;
            if (FlashCall != null)
            {
                FlashCall(this, new _IShockwaveFlashEvents_FlashCallEvent(RequestParams));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = string.Format("Flash: {0}\r\nFlashVars: {1}\r\n{2}", m_Movie, FlashVars, m_ReturnValue);
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
