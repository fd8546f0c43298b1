/*
 * A splash form that stretches the welcome image over a client area sized for portrait or
 * landscape. It closes itself when its window procedure receives the private message 0x0404.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// The welcome picture shown while the program gets ready; GlobalFunctions.SendDestroyMessage
	/// finds it by its title and closes it with USER_MESSAGE_SPLASH_DESTROY.
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		private const int USER_MESSAGE_SPLASH_DESTROY = 0x0404;
		private System.Drawing.Image m_BackgroungBmp = null;

		public frmSplash()
		{
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.WelcomeBackground);
			this.Text = "WorldMate";
			this.ClientSize = StaticStuff.IsPortrait ? new System.Drawing.Size(240, 266) : new System.Drawing.Size(320, 180);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSplash_Paint);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The message is consumed here and not passed to base.WndProc, so the default handling
			// never sees it.
			if (m.Msg == USER_MESSAGE_SPLASH_DESTROY)
			{
				Close();
				return;
			}
			base.WndProc(ref m);
		}

		private void frmSplash_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
		}
	}
}
