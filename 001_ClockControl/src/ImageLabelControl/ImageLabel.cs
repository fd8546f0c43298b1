using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace ImageLabelControl

{
	public class ImageLabel : Control
	{
		#region Variables
		
		private System.Drawing.Image backgroundImage=null;
		private VAlign vrtAlign = VAlign.Middle;
		private HAlign hrzAlign = HAlign.Left;
		private BorderStyle bdrStyle = BorderStyle.None;
		private bool multiline = false;

		#endregion

		#region Constructor

		public ImageLabel()
		{
		}

		#endregion

		#region Public Properties

		public VAlign VrtAlign
		{
			get{return vrtAlign;} 
			set
			{
				vrtAlign = value;
				Invalidate();
			}
		}

		public HAlign HrzAlign
		{
			get{return hrzAlign;} 
			set
			{
				hrzAlign = value;
				Invalidate();
			}
		}

		public bool Multiline
		{
			get{return multiline;} 
			set
			{
				// This does not repaint, so the change shows at the next paint.
				multiline = value;
			}
		}

		public BorderStyle BdrStyle
		{
			get{return bdrStyle;} 
			set
			{
				bdrStyle = value;
				Invalidate();
			}
		}

		public System.Drawing.Image BackGroundImage
		{
			get
			{
				return backgroundImage;
			}
			set
			{
				backgroundImage=value;
				Invalidate();
			}
		}

		public override string Text
		{
			get 
			{ 
				return base.Text;
			}
			set
			{
				if (base.Text != value)
				{
					base.Text = value;
					Invalidate ();
				}
			}
		}

		#endregion	

		// The arrows reach the screens' KeyDown handlers, as on the phone.
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		#region OnPaint override

		protected override void OnPaint(PaintEventArgs pe)
		{
			int xyoffset = 0;
			System.Drawing.Graphics g = pe.Graphics; 

			//We Build the background
			try 
			{
				if(BackGroundImage != null)
				{
					// Drawing errors are ignored so the border and text still paint.
					g.DrawImage(BackGroundImage, ClientRectangle,new Rectangle(0,0, BackGroundImage.Width, BackGroundImage.Height), GraphicsUnit.Pixel);
				}
			}
			catch{}

			using (var p = new Pen(Color.Black))
			{	
				switch (BdrStyle)
				{
					case BorderStyle.FixedSingle:
						g.DrawRectangle(p, 0, 0, this.Width -1, this.Height-1);
						// Both border styles draw the same single black line. The offset of 2
						// keeps Left, Right, Top and Bottom text clear of it. Middle ignores the
						// offset.
						xyoffset = 2;
						break;
					case BorderStyle.Fixed3D:
						g.DrawRectangle(p, 0, 0, this.Width -1, this.Height-1);
						xyoffset = 2;
						break;
					case BorderStyle.None:
						xyoffset = 0;
						break;
				}

				var b = new SolidBrush(this.ForeColor);
	
				if (Multiline)
				{
					// Wrapped text fills the client area and ignores alignment and the border
					// offset.
					g.DrawString(Text, Font, b, ClientRectangle);
				}
				else
				{
					var size = g.MeasureString(Text, Font);
					float x = 0;
					float y = 0;
				
					// Set the horisontal coordinate.
					switch (HrzAlign)
					{
						case HAlign.Left:
							x = xyoffset;
							break;
						case HAlign.Middle:
							// For example, a width of 100 and a text width of 40 give x = 30. The
							// result goes negative when the text is wider than the control.
							x = (Width - size.Width) / 2;
							break;
						case HAlign.Right:
							x = Width - size.Width - xyoffset;
							break;
					}

					// Set the vertical coordinate.
					switch (VrtAlign)
					{
						case VAlign.Top:
							y = xyoffset;
							break;
						case VAlign.Middle:
							y = (Height - size.Height) / 2;
							break;
						case VAlign.Bottom:
							y = Height - size.Height - xyoffset;
							break;
					}
					g.DrawString(Text, Font, b, x, y);
				}

				b.Dispose();

			}

			// Called last so Paint handlers draw on top.
			base.OnPaint(pe);
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Copies the part of the given image that lies under this control, taken at its Left and
		/// Top in the parent, so the control seems to show the parent's picture behind it. The
		/// image must be in parent coordinates.
		/// </summary>
		public void SetTransparentImage(Image InBackGroundImage)
		{
			//Create a bitmap with the same size as the clientsize
			Bitmap backBitmap = new Bitmap(Width,Height);
			// Create a graphics object:
			Graphics gr = Graphics.FromImage(backBitmap);
			//Create a source rectangle which will be the size of the background image
			Rectangle srcRect = new Rectangle(Left, Top, Width,Height);
			Rectangle destRect = new Rectangle(0, 0, Width,Height);
			//Draw the background bitmap onto the graphics object:
			gr.DrawImage(InBackGroundImage, destRect, srcRect, GraphicsUnit.Pixel);
			BackGroundImage = backBitmap;
			gr.Dispose();
		}

		public void AddTransparentImageToExistingBackground(Image inAddedImage, Color inTransperenceColor)
		{
			// Nothing happens unless a background already exists.
			if(BackGroundImage != null)
			{
				//Create a bitmap with the same size as the clientsize
				Bitmap backBitmap = new Bitmap(Width,Height);
				// Create a graphics object:
				Graphics gr = Graphics.FromImage(backBitmap);

				Rectangle rect = new Rectangle(0, 0, Width,Height);

				gr.DrawImage(BackGroundImage, rect, rect, GraphicsUnit.Pixel);

				//Our time now to draw the X icon on the cancel panel.
				ImageAttributes imgAtt = new ImageAttributes();
				imgAtt.SetColorKey(inTransperenceColor, inTransperenceColor);
			
				Rectangle srcRect = new Rectangle(0, 0, inAddedImage.Width, inAddedImage.Height);
				// The whole added image is stretched over the entire client area. Only the one
				// exact key color becomes transparent.
				gr.DrawImage(inAddedImage, rect, 0, 0, inAddedImage.Width, inAddedImage.Height, GraphicsUnit.Pixel, imgAtt);
				BackGroundImage = backBitmap;
				imgAtt.Dispose();
				gr.Dispose();
			}
		}

		public enum HAlign {Left, Middle, Right};
		public enum VAlign {Top, Middle, Bottom};

		#endregion

		//10.06.2006
		#region For the use of MainMenu Logo in Car1 & Car2 Mode

		public void AddTransparentImageToExistingBackground(Image inAddedImage, int inX, int inY, Color inTransperenceColor)
		{
			if(BackGroundImage != null)
			{
				//Create a bitmap with the same size as the clientsize
				Bitmap backBitmap = new Bitmap(Width,Height);
				// Create a graphics object:
				Graphics gr = Graphics.FromImage(backBitmap);

				Rectangle rect = new Rectangle(0, 0, Width,Height);

				gr.DrawImage(BackGroundImage, rect, rect, GraphicsUnit.Pixel);

				//Our time now to draw the X icon on the cancel panel.
				ImageAttributes imgAtt = new ImageAttributes();
				// This overload draws the added image at its own size with its top-left corner at
				// inX, inY in client coordinates, instead of stretching it.
				rect.X = inX;
				rect.Y = inY;
				rect.Width = inAddedImage.Width;
				rect.Height = inAddedImage.Height;
				imgAtt.SetColorKey(inTransperenceColor, inTransperenceColor);
			
				Rectangle srcRect = new Rectangle(0, 0, inAddedImage.Width, inAddedImage.Height);
				gr.DrawImage(inAddedImage, rect, 0, 0, inAddedImage.Width, inAddedImage.Height, GraphicsUnit.Pixel, imgAtt);
				BackGroundImage = backBitmap;
				imgAtt.Dispose();
				gr.Dispose();
			}
		}


		#endregion
	}
}
