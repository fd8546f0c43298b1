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

		public override string Text
		{
			set {base.Text = value;
				Invalidate();	}
		}

		protected override void OnPaint (PaintEventArgs pe)
		{
			int extraskeep = 0;
			Graphics g = pe.Graphics;

			try
			{
				if (BackGroundImage != null)
				{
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
						extraskeep = 2;
						break;
					case BorderStyle.Fixed3D:
						g.DrawRectangle (p, 0, 0, (Width-1), (Height-1));
						extraskeep = 2;
						break;
					case BorderStyle.None:
						extraskeep = 0;
						break;
				}
			
				SizeF textsize = g.MeasureString(Text, Font);
			
				float lStart = 0, rStart = 0;
				switch (HrzAlign)
				{
					case HAlign.Left:
						lStart = extraskeep;
						break;
					case HAlign.Middle:
						lStart = (Width-textsize.Width)/2;
						break;
					case HAlign.Right:
						lStart = Width-textsize.Width-extraskeep;
						break;
				}
			
				switch (VrtAlign)
				{
					case VAlign.Top:
						rStart = extraskeep;
						break;
					case VAlign.Middle:
						rStart = (Height-textsize.Height)/2;
						break;
					case VAlign.Bottom:
						rStart = Height-textsize.Height-extraskeep;
						break;
				}
			
				SolidBrush foregndbrush = new SolidBrush(ForeColor);
			
				g.DrawString(Text, Font, foregndbrush, lStart, rStart);

				foregndbrush.Dispose();
			}

			base.OnPaint (pe);
		}
		
		public void SetTransparentImage (Image InBackGroundImage)
		{
			Bitmap backg = new Bitmap(Width, Height);
			Graphics gg = Graphics.FromImage (backg);
			Rectangle ooo = new Rectangle(Left, Top, Width, Height);
			Rectangle nnn = new Rectangle(0, 0, Width, Height);
			gg.DrawImage(InBackGroundImage,
				nnn,
				ooo,
				GraphicsUnit.Pixel);
			gg.Dispose();
			BackGroundImage = backg;
		}
	
		public void AddTransparentImageToExistingBackground 
			(Image inAddedImage, Color inTransperenceColor)
		{
			if (BackGroundImage != null)
			{
				Bitmap backg = new Bitmap(Width, Height);
				Graphics gg = Graphics.FromImage (backg);
				Rectangle nnn = new Rectangle(0, 0, Width, Height);
				gg.DrawImage(BackGroundImage, nnn, nnn, GraphicsUnit.Pixel);
				ImageAttributes imgAttribs = new ImageAttributes();
				imgAttribs.SetColorKey (inTransperenceColor, inTransperenceColor);
				gg.DrawImage(inAddedImage, nnn, 
					0, 0, inAddedImage.Width, inAddedImage.Height, 
					GraphicsUnit.Pixel, 
					imgAttribs);
				imgAttribs.Dispose();
				gg.Dispose();
				BackGroundImage = backg;
			}
		}
	}
}
