using System;
using System.Windows.Forms;
using System.Drawing;

namespace ServiceControl
{
    enum SERVICE_CONTROL_FACTORY_DEFAULTS
    {
        CONTROL_WIDTH = 212,
        CONTROL_HIGHT = 30,
        TEXT_X_POSITION = 45,
        TEXT_Y_POSITION = 1,
    }
    
    /// <summary>
    /// Tile control that draws a background image chosen by focus and then its Text. OnPaint draws
    /// on the Graphics it is given, while focus changes draw into the off-screen bitmap and copy it
    /// to the screen at once.
    /// </summary>
    public class ServiceCtrl : Control
    {
        private Image mRegBGImage;
        private Image mFocBGImage;
        /// <summary>
        /// m_Graphics draws into m_Bmp, and m_ScreenGraphics draws on the control's surface;
        /// CreateGraphicObjects rebuilds all three together.
        /// </summary>
        private Graphics m_Graphics;
        private Graphics m_ScreenGraphics;
        private Bitmap m_Bmp;
        private bool mHasFocus = false;
        private int _ControlIndex;

        public ServiceCtrl() : base()
        {
        }

        /// <summary>
        /// Frees the objects made by CreateGraphicObjects; the null checks cover a control that was
        /// never resized.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_ScreenGraphics != null)
            {
                m_ScreenGraphics.Dispose();
            }
            if (m_Graphics != null)
            {
                m_Graphics.Dispose();
            }
            if (m_Bmp != null)
            {
                m_Bmp.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Old objects are disposed before they are replaced, so repeated resizes don't pile up
        /// undisposed bitmaps and graphics.
        /// </summary>
        private void CreateGraphicObjects()
        {
            if (m_ScreenGraphics != null)
            {
                m_ScreenGraphics.Dispose();
            }
            if (m_Graphics != null)
            {
                m_Graphics.Dispose();
            }
            if (m_Bmp != null)
            {
                m_Bmp.Dispose();
            }

            // Bitmap rejects a zero size, so each side is kept at least 1; for example, a 0x30
            // control gets a 1x30 bitmap.
            m_Bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
            m_Graphics = Graphics.FromImage(m_Bmp);

            // This Graphics is tied to the control's current size, which is why it is remade on
            // every resize.
            m_ScreenGraphics = CreateGraphics();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CreateGraphicObjects();
        }
        
        public Image RegBackgroundImage
        {
            get { return mRegBGImage; }
            set { mRegBGImage = value; }
        }

        public Image FocBackgroundImage
        {
            get { return mFocBGImage; }
            set { mFocBGImage = value; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            mHasFocus = true;
            // InvalidateEx draws right away instead of waiting for a paint message. It needs the
            // objects that OnResize creates.
            InvalidateEx();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            mHasFocus = false;
            InvalidateEx();
        }

        // The arrows move between the tiles in the form's KeyDown.
        protected override bool IsInputKey(Keys keyData)
        {
            // Every key, not only the arrows, is treated as input, so Tab and similar keys also
            // reach the control's key events.
            return true;
        }
        
        private Image PrBackgroundImage
        {
            get
            {
                // Both drawing methods read mHasFocus, so the image and the text colour switch
                // together.
                return mHasFocus ? this.mFocBGImage : this.mRegBGImage;
            }
        }

        public int PrIndexOnForm
        {
            get { return this._ControlIndex; }
            set { this._ControlIndex = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawBackground(e.Graphics);
            DrawServiceText(e.Graphics);
            base.OnPaint(e);
        }
        
        /// <summary>
        /// Both layers are composed in the bitmap first, then copied as a whole to the top-left
        /// corner, so the screen gets one finished frame.
        /// </summary>
        private void InvalidateEx()
        {
            DrawBackground(m_Graphics);
            DrawServiceText(m_Graphics);
            m_ScreenGraphics.DrawImage(m_Bmp, 0, 0);
        }

        private void DrawBackground(Graphics inGraphics)
        {
            try
            {
                if (this.PrBackgroundImage != null)
                {
                    // The whole source image is stretched to fill the client area, whatever its
                    // own size.
                    inGraphics.DrawImage(this.PrBackgroundImage, this.ClientRectangle,
                        new Rectangle(0, 0, this.PrBackgroundImage.Width, this.PrBackgroundImage.Height), GraphicsUnit.Pixel);
                }
            }
            catch { }
        }

        private void DrawServiceText(Graphics inGraphics)
        {
            try
            {
                if (this.Text.Length > 0)
                {
                    SizeF stringMeasurements = inGraphics.MeasureString(this.Text, this.Font);
                    SolidBrush brushText;
                    if (mHasFocus)
                    {
                        // A focused tile always uses white text and ignores ForeColor.
                        brushText = new SolidBrush(Color.White);
                    }
                    else
                    {
                        brushText = new SolidBrush(this.ForeColor);
                    }

                    // The text starts at a fixed x of 45 and is centred vertically; with a height
                    // of 30 and text 14 high, y = (30 - 14) / 2 = 8.
                    inGraphics.DrawString(this.Text, this.Font, brushText,
                        (float)SERVICE_CONTROL_FACTORY_DEFAULTS.TEXT_X_POSITION, 
                        ((float) (this.ClientSize.Height)- stringMeasurements.Height) /2);

                    brushText.Dispose();
                }
            }
            catch { }
        }
    }
}
