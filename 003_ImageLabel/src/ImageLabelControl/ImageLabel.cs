/*
 * A label control that draws a stretched background image, an optional black border, and its text
 * placed by separate vertical and horizontal alignment. Each property setter calls Invalidate, so
 * OnPaint redraws the background, then the border, then the text. The two helper methods build a
 * new control-sized Bitmap and assign it to BackGroundImage, so they depend on the control's
 * current size, and one also depends on its position.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ImageLabelControl
{
	public class ImageLabel : Control
	{
		public enum VAlign
		{
			Top,
			Middle,
			Bottom
		}

		public enum HAlign
		{
			Left,
			Middle,
			Right
		}

		private VAlign vrtAlign = VAlign.Middle;
		public VAlign VrtAlign
		{
			get { return(vrtAlign);}
			set { vrtAlign = value;
				Invalidate();	}
		}

		private HAlign hrzAlign = HAlign.Left;
		public HAlign HrzAlign
		{
			get { return(hrzAlign);
			}
			set { hrzAlign = value;
				Invalidate();	}
		}

		private BorderStyle bdrStyle = BorderStyle.None;
		public BorderStyle BdrStyle
		{
			get { return(bdrStyle);
			}
			set { bdrStyle = value;
				Invalidate();	}
		}

		private Image backgroundImage;
		public Image BackGroundImage
		{
			get { return(backgroundImage);}
			set { backgroundImage = value;
				Invalidate();	}
		}

		/// <summary>
		/// Only the setter is overridden, so reads use the base getter; the added Invalidate makes
		/// a new string repaint.
		/// </summary>
		public override string Text
		{
			set {base.Text = value;
				Invalidate();	}
		}

		protected override void OnPaint (PaintEventArgs pe)
		{
			int xyoffset = 0;
			Graphics g = pe.Graphics;

			try
			{
				if (BackGroundImage != null)
				{
					// Stretches the whole image over the client area; drawing errors are swallowed
					// so the border and text still paint.
					g.DrawImage(BackGroundImage,
						ClientRectangle,
						new Rectangle(0, 0, BackGroundImage.Width, BackGroundImage.Height),
						GraphicsUnit.Pixel);
				}
			}
			catch{}
			
			using(Pen p = new Pen(Color.Black))
			{
				switch (BdrStyle)
				{
					case BorderStyle.FixedSingle:
						g.DrawRectangle (p, 0, 0, (Width-1), (Height-1));
						// The 2-pixel inset keeps edge-aligned text off the 1-pixel border;
						// Fixed3D draws the same flat rectangle.
						xyoffset = 2;
						break;
					case BorderStyle.Fixed3D:
						g.DrawRectangle (p, 0, 0, (Width-1), (Height-1));
						xyoffset = 2;
						break;
					case BorderStyle.None:
						xyoffset = 0;
						break;
				}
			
				SizeF textsize = g.MeasureString(Text, Font);
			
				float x = 0, y = 0;
				switch (HrzAlign)
				{
					case HAlign.Left:
						x = xyoffset;
						break;
					case HAlign.Middle:
						// Centering ignores the inset: width 100 and text width 40 give x 30,
						// while Right with a border gives 100-40-2 = 58.
						x = (Width-textsize.Width)/2;
						break;
					case HAlign.Right:
						x = Width-textsize.Width-xyoffset;
						break;
				}
			
				switch (VrtAlign)
				{
					case VAlign.Top:
						y = xyoffset;
						break;
					case VAlign.Middle:
						y = (Height-textsize.Height)/2;
						break;
					case VAlign.Bottom:
						y = Height-textsize.Height-xyoffset;
						break;
				}
			
				SolidBrush foregndbrush = new SolidBrush(ForeColor);
			
				g.DrawString(Text, Font, foregndbrush, x, y);

				foregndbrush.Dispose();
			}

			base.OnPaint (pe);
		}
		
		public void SetTransparentImage (Image InBackGroundImage)
		{
			Bitmap backBitmap = new Bitmap(Width, Height);
			Graphics gr = Graphics.FromImage (backBitmap);
			// Uses the control's position in its container, so the copied part is the slice of the
			// given image lying under the control.
			Rectangle srcRect = new Rectangle(Left, Top, Width, Height);
			Rectangle destRect = new Rectangle(0, 0, Width, Height);
			gr.DrawImage(InBackGroundImage,
				destRect,
				srcRect,
				GraphicsUnit.Pixel);
			gr.Dispose();
			BackGroundImage = backBitmap;
		}
	
		public void AddTransparentImageToExistingBackground 
			(Image inAddedImage, Color inTransperenceColor)
		{
			if (BackGroundImage != null)
			{
				Bitmap backBitmap = new Bitmap(Width, Height);
				Graphics gr = Graphics.FromImage (backBitmap);
				Rectangle rect = new Rectangle(0, 0, Width, Height);
				gr.DrawImage(BackGroundImage, rect, rect, GraphicsUnit.Pixel);
				ImageAttributes imgAttribs = new ImageAttributes();
				// Equal low and high keys make only that exact color transparent; the added image
				// is scaled to the control, while the old background is copied unscaled.
				imgAttribs.SetColorKey (inTransperenceColor, inTransperenceColor);
				gr.DrawImage(inAddedImage, rect, 
					0, 0, inAddedImage.Width, inAddedImage.Height, 
					GraphicsUnit.Pixel, 
					imgAttribs);
				imgAttribs.Dispose();
				gr.Dispose();
				BackGroundImage = backBitmap;
			}
		}
	}
}
