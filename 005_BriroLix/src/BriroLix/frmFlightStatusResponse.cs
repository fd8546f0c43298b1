/*
 * Shows flight status for a list of flight legs, either as a screen of route buttons for picking a
 * leg range or as an HTML page of the chosen legs. The three-argument constructor takes the parent
 * form and the legs and picks one of three paths: render all legs at once, build up to three route
 * buttons when there are several legs, or store and render a lone leg. Picking a button with Enter
 * or the View menu stores the range through WriteLastFlightStatus, builds the HTML in
 * InitializePnlResponse and swaps the visible panel. The focused index is shared by chooseLabels
 * and LegsIndexesArray, which are filled in the same order. Loading hides the parent form and
 * closing shows it again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix
{
    /// <summary>
    /// Two panels fill the client area at the same origin, and only one is visible at a time. The
    /// constructor sets which one, and mitView_Click switches them. The menu starts with Done,
    /// captioned Cancel, and View.
    /// </summary>
    public class frmFlightStatusResponse : Form
    {
        #region public section
        /// <summary>
        /// Runs only the designer setup. mBGImage and htmlViewer, which the choose panel's paint
        /// handler and InitializePnlResponse use, are assigned only by the three-argument
        /// constructor.
        /// </summary>
        public frmFlightStatusResponse()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion public section

        #region private section
        private const int kMaxLegButtons = 3;
        /// <summary>
        /// Height in pixels of each route button; together with HeightDifferenceBetweenControl it
        /// also sets the scroll bar range in FixChooseFlightPanel.
        /// </summary>
        private const int ChooseControlYSize=31;
        private Image mBGImage;
        private const int ChoosePanelSizeExtraHeight=100;
        /// <summary>
        /// Caps the number of route buttons; FixChooseFlightPanel stops creating leg ranges once
        /// this many exist.
        /// </summary>
        private const int NumOfControlsInFirstScreen = 3;
        /// <summary>
        /// Index of the focused route button. Up and Down move it within 0..Num_Of_Controls-1, and
        /// it is also the index into LegsIndexesArray when View is chosen.
        /// </summary>
        int m_currentFoucusedControlIndex=0;
        /// <summary>
        /// Number of route buttons actually built: n(n+1)/2 for n legs, but at most
        /// NumOfControlsInFirstScreen.
        /// </summary>
        int Num_Of_Controls=0;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose (disposing);
        }


        #region Windows Form Designer generated code
        System.Windows.Forms.MainMenu mnuBar;
        System.Windows.Forms.MenuItem mitView;
        private ImageLabelControl.ImageLabel[] chooseLabels;
        /// <summary>
        /// The legs passed to the constructor; the values in LegsStartEndIndexes index into this
        /// list.
        /// </summary>
        System.Collections.ArrayList mFlightStatusResponse;
        /// <summary>
        /// Hidden when this form loads and shown again, as GlobalFunctions.currentForm, when it
        /// closes.
        /// </summary>
        System.Windows.Forms.Form mParentForm;
        private System.Windows.Forms.Panel pnlChooseFlight;
        private System.Windows.Forms.Panel pnlResponse;
        /// <summary>
        /// Created in the constructor rather than the designer code and parented to pnlResponse;
        /// InitializePnlResponse writes its Source and registers its anchors.
        /// </summary>
        private BriroLixLogic.Classes.HTMLViewer htmlViewer;
        /// <summary>
        /// Never made visible. It takes focus in the response view, and its KeyDown handler, shared
        /// with htmlViewer, steps through anchors.
        /// </summary>
        private ImageLabelControl.ImageLabel imageLabel1;
        private System.Windows.Forms.MenuItem mitDone;
        private ImageLabelControl.ImageLabel ilTitle;
        private ImageLabelControl.ImageLabel ilText;
        private System.Windows.Forms.VScrollBar vScrollBar1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitView = new System.Windows.Forms.MenuItem();
			this.pnlChooseFlight = new System.Windows.Forms.Panel();
			this.imageLabel1 = new ImageLabelControl.ImageLabel();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.pnlResponse = new System.Windows.Forms.Panel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.ilText = new ImageLabelControl.ImageLabel();
			this.mnuBar.MenuItems.Add(this.mitDone);
			this.mnuBar.MenuItems.Add(this.mitView);
			// 
			// mitDone
			// 
			this.mitDone.Text = "mitDone";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitView
			// 
			this.mitView.Text = "mitView";
			this.mitView.Click += new System.EventHandler(this.mitView_Click);
			// 
			// pnlChooseFlight
			// 
			this.pnlChooseFlight.Controls.Add(this.imageLabel1);
			this.pnlChooseFlight.Controls.Add(this.vScrollBar1);
			this.pnlChooseFlight.Controls.Add(this.ilTitle);
			this.pnlChooseFlight.Controls.Add(this.ilText);
			this.pnlChooseFlight.Location = new System.Drawing.Point(0, 0);
			this.pnlChooseFlight.Size = new System.Drawing.Size(176, 180);
			this.pnlChooseFlight.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlChooseFlight_Paint);
			// 
			// imageLabel1
			// 
			this.imageLabel1.BackGroundImage = null;
			this.imageLabel1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabel1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.imageLabel1.Location = new System.Drawing.Point(42, 132);
			this.imageLabel1.Multiline = false;
			this.imageLabel1.Size = new System.Drawing.Size(75, 23);
			this.imageLabel1.Text = "imageLabel1";
			this.imageLabel1.Visible = false;
			this.imageLabel1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.LargeChange = 1;
			this.vScrollBar1.Location = new System.Drawing.Point(170, 2);
			this.vScrollBar1.Maximum = 91;
			this.vScrollBar1.Size = new System.Drawing.Size(6, 100);
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// pnlResponse
			// 
			this.pnlResponse.Location = new System.Drawing.Point(0, 0);
			this.pnlResponse.Size = new System.Drawing.Size(176, 180);
			this.pnlResponse.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlResponse_Paint);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 0);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 27);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilText
			// 
			this.ilText.BackGroundImage = null;
			this.ilText.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilText.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilText.Location = new System.Drawing.Point(5, 33);
			this.ilText.Multiline = false;
			this.ilText.Size = new System.Drawing.Size(230, 53);
			this.ilText.Text = "ilText";
			this.ilText.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilText.Multiline = true;
			// 
			// frmFlightStatusResponse
			// 
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.pnlResponse);
			this.Controls.Add(this.pnlChooseFlight);
			this.Menu = this.mnuBar;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmFlightStatusResponse_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFlightStatusResponse_Closing);
			this.Load += new System.EventHandler(this.frmFlightStatusResponse_Load);

        }

		private void pnlChooseFlight_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Stretches the whole background image over the panel, so mBGImage must be loaded
			// first; the three-argument constructor loads it right after InitializeComponent.
			e.Graphics.DrawImage(mBGImage,pnlChooseFlight.ClientRectangle,new Rectangle(0,0,mBGImage.Width,mBGImage.Height),GraphicsUnit.Pixel);

		}

		/// <summary>
		/// Width of a route button: 154 pixels in portrait, 194 otherwise, per
		/// StaticStuff.IsPortrait.
		/// </summary>
		private int ChooseControlXSize
		{
			get
			{
				if (!StaticStuff.IsPortrait)
					return 194;
				else return 154;
			}
		}
		private int FirstImageListXposition
		{
			get
			{
				// Centers the buttons horizontally: a 240-pixel-wide form in portrait gives (240 -
				// 154) / 2 = 43.
				return (  (this.Width - ChooseControlXSize) /2 );
			}
		}

		/// <summary>
		/// Top of the first button. In portrait button i sits at 110 + 44 * i, so the third (i = 2)
		/// is at 198; in landscape it is 85 + 32 * i.
		/// </summary>
		private int FirstImageListYposition
		{
			get
			{
				if (!StaticStuff.IsPortrait)
					return 85;
				else 
					return 110;
			}
		}
		/// <summary>
		/// Also the pixel distance the choose panel moves per scroll bar step in
		/// vScrollBar1_ValueChanged.
		/// </summary>
		private int HeightDifferenceBetweenControl
		{
			get
			{
				if (!StaticStuff.IsPortrait)
					return 32;
				else return 44;
			}
		}

		private void pnlResponse_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

        #endregion

        /// <summary>
        /// Hiding the parent leaves this form as the only one shown, and
        /// GlobalFunctions.currentForm points here until Closing hands it back.
        /// </summary>
        private void frmFlightStatusResponse_Load(object sender, System.EventArgs e)
        {
            if (mParentForm!=null)
                mParentForm.Hide();
            GlobalFunctions.currentForm =this;
        }

        /// <summary>
        /// Reverses the Load step: the parent reappears and becomes GlobalFunctions.currentForm
        /// again. With no parent, nothing is restored.
        /// </summary>
        private void frmFlightStatusResponse_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mParentForm!=null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm=mParentForm;
            }
        }

        #endregion

		/// <summary>
		/// Handles keys on the route buttons, wired in FixChooseFlightPanel. Up and Down move focus
		/// one button, stopping at the first and last, and Enter opens the focused range as if View
		/// were chosen. Right does nothing, and any exception is caught and ignored.
		/// </summary>
		private void frmFlightStatusResponse_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
					{
						if (m_currentFoucusedControlIndex>0)
						{
							m_currentFoucusedControlIndex--;
							if (chooseLabels[m_currentFoucusedControlIndex]!=null)
								chooseLabels[m_currentFoucusedControlIndex].Focus();
						}
						break;
					}
					case Keys.Down:
					{
						if (m_currentFoucusedControlIndex<Num_Of_Controls-1)
						{
							m_currentFoucusedControlIndex++;
							if (chooseLabels[m_currentFoucusedControlIndex]!=null)
								chooseLabels[m_currentFoucusedControlIndex].Focus();
						}
						break;
					}
					case Keys.Right:
					{
						break;
					}
					case Keys.Enter:
					{
						// mitView_Click does not read its EventArgs, so passing null is enough to
						// reuse it.
						mitView_Click(sender,null);
						break;
					}
				}
			}
			catch 
			{
			}
		
		}

		/// <summary>
		/// Turns the focused button into a leg range and stores it, then renders it and swaps to
		/// the response panel. For example, button 1 of three legs is legs 0 to 1. Removing View
		/// leaves Done as the only menu command.
		/// </summary>
		private void mitView_Click(object sender, System.EventArgs e)
		{
			int StartLegIndex=( (LegsStartEndIndexes)LegsIndexesArray[m_currentFoucusedControlIndex] ).StartLegIndex;
			int EndLegIndex=( (LegsStartEndIndexes)LegsIndexesArray[m_currentFoucusedControlIndex] ).EndLegIndex;
			BriroLixLogic.General.GlobalXmlFunctions.WriteLastFlightStatus(mFlightStatusResponse,StartLegIndex,EndLegIndex);
			InitializePnlResponse(mFlightStatusResponse,StartLegIndex,EndLegIndex);
			pnlChooseFlight.Visible=false;
			pnlResponse.Visible=true;
			this.htmlViewer.Focus();
			this.mnuBar.MenuItems.Remove(this.mitView);
			mitDone.Text=BriroLixLogic.General.GlobalFunctions.GetResourceString("strDone");
		}

        private void mitDone_Click(object sender, System.EventArgs e)
        {
            this.Close();

        }

		/// <summary>
		/// Leg ranges in button order, filled by FixChooseFlightPanel so that entry i matches
		/// chooseLabels[i].
		/// </summary>
		private System.Collections.ArrayList LegsIndexesArray =new System.Collections.ArrayList();
        /// <summary>
        /// Builds the whole response as one HTML string and hands it to htmlViewer.Source, covering
        /// legs startIndex through endIndex inclusive. Each anchor after the first is also
        /// registered with htmlViewer.AddAncor, so Up and Down in imageLabel1_KeyDown can jump
        /// between sections.
        /// </summary>
        private void InitializePnlResponse(ArrayList ResponseLegs,int startIndex,int endIndex)
        {
			// Done replaces the Cancel caption before the empty check, so even with no legs the
			// menu reads Done.
			mitDone.Text=BriroLixLogic.General.GlobalFunctions.GetResourceString("strDone");
			bool ShowedTerminalOrGate=false;
			// Starting at null is harmless: C# concatenation treats null as empty, so the first
			// append yields just the anchor tag.
			string tempSt =null;

            if (ResponseLegs==null || ResponseLegs.Count==0)
                return;

			string myTimeFormat=GlobalFunctions.GetShortTimeFormat();
			int AnchorNumber=0;
			// Anchor 0 marks the top of the page and, unlike later anchors, is not registered
			// through AddAncor.
			tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
			tempSt+="<html><body bgcolor='#ffffff'><font face='Nina' color='blue'>";

		    tempSt +="<b>";
			tempSt+=GlobalFunctions.GetResourceString("strLastFStatusUpdate");
			tempSt +="</b>";
			tempSt+="<br>";
			// The last-update line comes from ResponseLegs[0], the first leg in the list.
			tempSt+=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[0]).LastFlightStatusUpdate;
			tempSt+="<br>";
			// A summary of leg count and layovers appears only when the range spans more than one
			// leg; for legs 1 to 3 the total printed is 3 - 1 + 1 = 3.
			if ((endIndex-startIndex)>0)
			{
				tempSt+="<b>";
				tempSt+=GlobalFunctions.GetResourceString("strTotalLegs");
				tempSt+="</b>";
				tempSt+=" "+((endIndex-startIndex)+1).ToString();
				tempSt+="<br>";
				string TimeBetweenLegs ="";
				// Each pass measures the layover between leg i's arrival and leg i+1's departure.
				// Later assignments overwrite earlier ones, so actual beats estimated beats
				// scheduled. A time with all three fields empty stays at the default DateTime.
				for (int i=startIndex;i<endIndex;i++)
				{
					DateTime DepartDateTime=new DateTime();
					if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateScheduled!="")
					{
						DepartDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateScheduled);
					}
					if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateEstimated!="")
					{
						DepartDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateEstimated);
					}
					if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateActual!="")
					{
						DepartDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i+1]).DepartureDateActual);
					}
					DateTime ArrivalDateTime=new DateTime();
					if ( ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateScheduled!="")
					{
						ArrivalDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateScheduled);
					}
					if ( ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateEstimated!="")
					{
						ArrivalDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateEstimated);
					}
					if ( ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateActual!="")
					{
						ArrivalDateTime = Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateActual);
					}
					TimeSpan TimeSpanBetweenLegs =DepartDateTime.Subtract(ArrivalDateTime);
					// Hours are the truncated total, so layovers over a day still read correctly:
					// arrival 10:15 and next departure 12:05 give " 1:50 h". A comma follows each
					// gap except the last, which gets a period.
					TimeBetweenLegs+=" "+(int)TimeSpanBetweenLegs.TotalHours +":"+ TimeSpanBetweenLegs.Minutes.ToString("00") +" h";
					if (i==endIndex-1)
						TimeBetweenLegs+=".";
					else TimeBetweenLegs+=",";
				}

				tempSt+="<b>";
				tempSt+=GlobalFunctions.GetResourceString("strTimeBetweenLegs");
				tempSt +="</b>";
				tempSt+=TimeBetweenLegs;
				tempSt+="<br>";
				tempSt+="-----------------------------------";
				tempSt+="<br>";
				tempSt+="</font>";
			}
			// Anchor 1 sits just after the summary, where the per-leg details begin.
			AnchorNumber++;
			tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
			htmlViewer.AddAncor();
			for (int i=startIndex;i<=endIndex;i++)
			{    
				// Colour cycles blue, green, red by the leg's offset in the range; offsets above 5
				// match no case and add no font tag.
				switch (i-startIndex)
				{
					case 0:tempSt+="<font face='Nina' color='blue'>";
						break;
					case 1:tempSt+="<font face='Nina' color='green'>";
						break;
					case 2:tempSt+="<font face='Nina' color='red'>";
						break;
					case 3:tempSt+="<font face='Nina' color='blue'>";
						break;
					case 4:tempSt+="<font face='Nina' color='green'>";
						break;
					case 5:tempSt+="<font face='Nina' color='red'>";
						break;
				}
				
				// The flight line appears when either the number or the carrier name is present.
				// It prints carrier code and number run together, then the name.
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).FlightNum.Length>0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).CarrierName.Length>0)
				{
					tempSt+="<br><b>";
					tempSt+=GlobalFunctions.GetResourceString("strFlight")+" ";
					tempSt +="</b>";
					tempSt+=(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).CarrierCode + ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).FlightNum + " "+ ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).CarrierName );	
					tempSt+="<br>";
					tempSt+="-----------------------------------";
					tempSt+="<br>";
				}
				
				//
				//Show Departure Status
				//
				
				AnchorNumber++;
				// Each leg gets four section anchors (departure, gates, arrival terminal,
				// aircraft), plus one more before the separator when another leg follows. So legs
				// 0 to 2 register 1 + 3 * 4 + 2 = 15 anchors.
				tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
				htmlViewer.AddAncor();
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureAirportCode.Length >0 ||  ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureAirportName.Length>0)
				{
					tempSt+="<br><b>";
					tempSt+=GlobalFunctions.GetResourceString("strDepart")+" ";
					tempSt +="</b>";
					tempSt+=(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureAirportCode+" ("+ ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureAirportName+")" );	
					tempSt+="<br>";
				}

				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDelayStatusDetailsDescription.Length>0)
				{
					tempSt+="<b>";
					tempSt+=GlobalFunctions.GetResourceString("strStatus")+" ";
					tempSt +="</b>";
					tempSt+=(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDelayStatusDetailsDescription);	
					tempSt+="<br>";
				}

				// Shows one departure time, labelled by the best source present: actual, else
				// estimated, else scheduled.
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateScheduled.Length >0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateEstimated.Length>0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateActual.Length>0)
				{
					
					tempSt+="<b>";
					if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateActual.Length>0)
					{
						tempSt+=GlobalFunctions.GetResourceString("strActual")+" ";
						tempSt+="</b>";
						DateTime departQueryResult=new DateTime();
						// A string Convert.ToDateTime cannot parse is caught and leaves the
						// default DateTime, which is then printed in place of a time.
						try
						{
							departQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateActual);
						}
						catch 
						{
						}
						// The date uses the short date pattern, and the time uses the format from
						// GlobalFunctions.GetShortTimeFormat, fetched once before the loop.
						tempSt+= departQueryResult.ToShortDateString()+" "+ departQueryResult.ToString(myTimeFormat);
					}
					else if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateEstimated.Length>0)
					{
						tempSt+=GlobalFunctions.GetResourceString("strEstimated")+" ";
						tempSt+="</b>";
						DateTime departQueryResult=new DateTime();
						try
						{
							departQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateEstimated);
						}
						catch 
						{
						}


						tempSt+= departQueryResult.ToShortDateString()+" "+ departQueryResult.ToString(myTimeFormat);
					}
					else
					{
						tempSt+=GlobalFunctions.GetResourceString("strScheduled")+" ";
						tempSt+="</b>";
						DateTime departQueryResult=new DateTime();
						try
						{
							departQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureDateScheduled);
						}
						catch 
						{
						}

						tempSt+= departQueryResult.ToShortDateString()+" "+ departQueryResult.ToString(myTimeFormat);
					}

					tempSt+="<br>";
				}

				//
				//Show Departure Gate & Terminal
				//
                AnchorNumber++;
				tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
				htmlViewer.AddAncor();
				// Terminal and gate share one line. The flag adds a single line break if either
				// was printed and is then cleared so the arrival block can reuse it.
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureTerminal.Length > 0)
				{
					ShowedTerminalOrGate =true;
					tempSt+=GlobalFunctions.GetResourceString("strTerminal")+" ";
					tempSt +=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureTerminal;
				}
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureGate.Length > 0)
				{
					ShowedTerminalOrGate =true;
					tempSt+=" "+GlobalFunctions.GetResourceString("strGate")+" ";
					tempSt +=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).DepartureGate;
				}
				if (ShowedTerminalOrGate)
				{
					tempSt+="<br>";
					ShowedTerminalOrGate=false;
				}

				//
				//Show Arrival Status
				//

				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]). ArrivalAirportCode.Length > 0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalAirportName.Length>0)
				{
					tempSt+="<br><b>";
					tempSt+=GlobalFunctions.GetResourceString("strArrive")+" ";
					tempSt +="</b>";
					tempSt+=(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalAirportCode+" ("+ ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalAirportName+")" );	
					tempSt+="<br>";
				}

				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDelayStatusDetailsDescription.Length>0)
				{
					tempSt+="<b>";
					tempSt+=GlobalFunctions.GetResourceString("strStatus")+" ";
					tempSt +="</b>";
					tempSt+=(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDelayStatusDetailsDescription);	
					tempSt+="<br>";
				}

				// Same choice of actual, estimated or scheduled as for departure, applied to
				// arrival times.
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateScheduled.Length!=0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateEstimated.Length>0 || ((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateActual.Length>0)
				{
					
					tempSt+="<b>";
					if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateActual.Length>0)
					{
						tempSt+=GlobalFunctions.GetResourceString("strActual")+" ";
						tempSt+="</b>";
						DateTime arrivalQueryResult=new DateTime();
						try
						{
							arrivalQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateActual);
						}
						catch 
						{
						}
						tempSt+= arrivalQueryResult.ToShortDateString()+" "+ arrivalQueryResult.ToString(myTimeFormat);
					}
					else if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateEstimated.Length>0)
					{
						tempSt+=GlobalFunctions.GetResourceString("strEstimated")+" ";
						tempSt+="</b>";
						DateTime arrivalQueryResult=new DateTime();
						try
						{
							arrivalQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateEstimated);
						}
						catch 
						{
						}
						tempSt+= arrivalQueryResult.ToShortDateString()+" "+ arrivalQueryResult.ToString(myTimeFormat);
					}
					else
					{
						tempSt+=GlobalFunctions.GetResourceString("strScheduled")+" ";
						tempSt+="</b>";
						DateTime arrivalQueryResult=new DateTime();
						try
						{
							arrivalQueryResult=Convert.ToDateTime(((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalDateScheduled);
						}
						catch 
						{
						}
						tempSt+= arrivalQueryResult.ToShortDateString()+" "+ arrivalQueryResult.ToString(myTimeFormat);
					}
					
					tempSt+="<br>";
				}

				AnchorNumber++;
				tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
				htmlViewer.AddAncor();
				// Arrival terminal and gate use the fields already resolved to actual or
				// scheduled, with the same one-line break rule as departure.
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalTerminalActualOrScheduled.Length > 0)
				{
					ShowedTerminalOrGate =true;
					tempSt+=GlobalFunctions.GetResourceString("strTerminal")+" ";
					tempSt +=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalTerminalActualOrScheduled;
				}
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalGateActualOrScheduled.Length > 0)
				{
					ShowedTerminalOrGate =true;
					tempSt+=" "+GlobalFunctions.GetResourceString("strGate")+" ";
					tempSt +=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).ArrivalGateActualOrScheduled;
				}
				if (ShowedTerminalOrGate)
				{
					tempSt+="<br>";
					ShowedTerminalOrGate=false;
				}

				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).BaggageClaim.Length > 0)
				{
					tempSt+=GlobalFunctions.GetResourceString("strBaggageClaim")+" ";
					tempSt +=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).BaggageClaim;
					tempSt+="<br>";
				}


				AnchorNumber++;
				tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
				htmlViewer.AddAncor();
				if (((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).Equipment.Length > 0)
				{
					tempSt+="<br><b>";
					tempSt+=GlobalFunctions.GetResourceString("strAircraft")+" ";
					tempSt +="</b>";
					tempSt+=((BriroLixLogic.DataExchange.FlightLeg)ResponseLegs[i]).Equipment;
				}
				// The separator and its anchor appear only between legs, not after the last one in
				// the range.
				if (i<endIndex)
				{
					AnchorNumber++;
					tempSt+="<a name='"+AnchorNumber.ToString()+"'></a>";
					htmlViewer.AddAncor();
					tempSt+="<br>";
					tempSt+="-----------------------------------";
					tempSt+="<br>";
				}
				tempSt+="</font>";
			}
			tempSt+="<br>";
			tempSt+="</body></html>";
			// The page is assigned in one step, after all its anchors have been registered.
			htmlViewer.Source=tempSt;
        }


		/// <summary>
		/// Moves the choose panel up by one button step per scroll unit and puts the bar back at
		/// the same screen spot. Value 2 in portrait sets the panel top to -88 and the bar top to
		/// 88 inside the panel.
		/// </summary>
		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			pnlChooseFlight.Top=-vScrollBar1.Value*HeightDifferenceBetweenControl;
			vScrollBar1.Top=-pnlChooseFlight.Top;
			
		}

		/// <summary>
		/// Builds the route buttons. For n legs it lists ranges longest first, taking every start
		/// for each length, and stops after NumOfControlsInFirstScreen. Three legs give 0-2, 0-1
		/// and 1-2; two legs give 0-1, 0-0 and 1-1.
		/// </summary>
		private void FixChooseFlightPanel()
		{
			int CurChooseControl=0;
			int NumOfLegs= mFlightStatusResponse.Count;
			// Triangular count of all contiguous ranges: 3 legs give 6, cut to 3; 2 legs give 3.
			Num_Of_Controls=NumOfLegs*(NumOfLegs+1)/2;
			if (Num_Of_Controls>NumOfControlsInFirstScreen)
				Num_Of_Controls=NumOfControlsInFirstScreen;

			for (int i=0;i<NumOfLegs;i++)
			{
				for (int j=0;j<=i && CurChooseControl <NumOfControlsInFirstScreen;j++,CurChooseControl++)
				{
					LegsStartEndIndexes aLegIndex =new LegsStartEndIndexes();
					aLegIndex.StartLegIndex=j;
					// The range length is n - i legs, so i = 0 is the whole journey.
					aLegIndex.EndLegIndex=aLegIndex.StartLegIndex+(NumOfLegs-i)-1; //-1 because the LegsIndex is zero based
					LegsIndexesArray.Add(aLegIndex);
				}
			}
			//
			//BEGIN Initialize Choose Panel
			//
			pnlChooseFlight.BackColor=BriroLixLogic.General.GlobalFunctions.Background_RGB;
			// Each button is placed from the orientation properties and drawn over the shared
			// background with magenta as transparent. It is labelled with the start leg's
			// departure code and the end leg's arrival code, and wired for focus and key events.
			chooseLabels =new ImageLabelControl.ImageLabel[Num_Of_Controls];
			for (int i=0;i<Num_Of_Controls;i++)
			{
				try
				{
					chooseLabels[i]=new ImageLabelControl.ImageLabel();
					chooseLabels[i].Left =FirstImageListXposition;
					chooseLabels[i].Top =FirstImageListYposition + HeightDifferenceBetweenControl*i;
					chooseLabels[i].Size =new Size(ChooseControlXSize,ChooseControlYSize);
					// The background is set first and the button image laid over it; the focus
					// handlers repeat this pair with a different button image.
					chooseLabels[i].SetTransparentImage(mBGImage);
					chooseLabels[i].AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid),Color.Magenta);
					BriroLixLogic.DataExchange.FlightLeg aLeg=(BriroLixLogic.DataExchange.FlightLeg)mFlightStatusResponse[((LegsStartEndIndexes)LegsIndexesArray[i]).StartLegIndex];
					BriroLixLogic.DataExchange.FlightLeg endLeg=(BriroLixLogic.DataExchange.FlightLeg)mFlightStatusResponse[((LegsStartEndIndexes)LegsIndexesArray[i]).EndLegIndex];
					chooseLabels[i].Text =aLeg.DepartureAirportCode + " - " + endLeg.ArrivalAirportCode;
					chooseLabels[i].GotFocus+=new EventHandler(MyEditControl_GotFocus);
					chooseLabels[i].LostFocus+=new EventHandler(MyEditControl_LostFocus);
					chooseLabels[i].KeyDown +=new KeyEventHandler(this.frmFlightStatusResponse_KeyDown);
					chooseLabels[i].PreviewKeyDown +=new PreviewKeyDownEventHandler(chooseLabels_PreviewKeyDown);
					pnlChooseFlight.Controls.Add( chooseLabels[i]);				

					chooseLabels[i].BdrStyle=BorderStyle.None;
					chooseLabels[i].Font=new Font("Nina",11.25f, FontStyle.Bold );
					chooseLabels[i].HrzAlign=ImageLabelControl.ImageLabel.HAlign.Middle;
					chooseLabels[i].VrtAlign=ImageLabelControl.ImageLabel.VAlign.Middle;
					chooseLabels[i].Show();
					chooseLabels[i].Invalidate();
				
				}
				catch(System.Exception e)
				{
					string temp =e.Message;
				}				
			}
			// Initial focus is the first button, matching the starting value 0 of
			// m_currentFoucusedControlIndex.
			this.ActiveControl =chooseLabels[0];

			// The scroll range is set up only for more than two legs. A 300-pixel-high panel in
			// portrait gives 300 / (44 + 31) - 3 = 1, and smaller results are clamped to 0.
			if (NumOfLegs>2)
			{
				vScrollBar1.Height=System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
				vScrollBar1.Left =this.Width-vScrollBar1.Width;
				vScrollBar1.Minimum=0;
				vScrollBar1.Maximum=Math.Max(0,(pnlChooseFlight.Height/(HeightDifferenceBetweenControl+ChooseControlYSize))-3);
				vScrollBar1.Value=0;

			}
			//
			//END Initialize Choose Panel
			//
		}
		// arrow keys are dialog keys on this host: let the choice buttons' KeyDown have them
		private void chooseLabels_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			e.IsInputKey = (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down);
		}

		/// <summary>
		/// Restores the unfocused button image on whichever button lost focus.
		/// </summary>
		private void MyEditControl_LostFocus(object sender, System.EventArgs e)
		{
			for (int i=0;i<Num_Of_Controls;i++)
			{
				if ( ((ImageLabelControl.ImageLabel)sender)==chooseLabels[i])
				{
					chooseLabels[i].SetTransparentImage(mBGImage);
					chooseLabels[i].AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid),Color.Magenta);
				}
			}
		}


		/// <summary>
		/// Scrolls one step when the focused button lies below or above the visible part of the
		/// panel, measured against the primary screen's working area. It then shows the focused
		/// button image and returns at the matching button.
		/// </summary>
		private void MyEditControl_GotFocus(object sender, System.EventArgs e)
		{
			for (int i=0;i<Num_Of_Controls;i++)
			{
				if ( ((ImageLabelControl.ImageLabel)sender)==chooseLabels[i])
				{
					if (chooseLabels[i].Bottom>System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height-pnlChooseFlight.Top)
						vScrollBar1.Value =vScrollBar1.Value +1;
					if (chooseLabels[i].Top<-pnlChooseFlight.Top)
						vScrollBar1.Value =vScrollBar1.Value -1;

					chooseLabels[i].SetTransparentImage(mBGImage);
					chooseLabels[i].AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid_Focus),Color.Magenta);
					return ;
				}
			}
		}

		private void frmFlightStatusResponse_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Records this form as the one on display before calling
			// GlobalFunctions.SendDestroyMessage on each paint.
			GlobalFunctions.currentDisplayedForm=this;
			GlobalFunctions.SendDestroyMessage();
		}

		/// <summary>
		/// Captions come from resources; Done starts as Cancel and is relabelled Done once a
		/// response is shown.
		/// </summary>
		private void InitializeStrings()
		{
			ilTitle.Text =BriroLixLogic.General.GlobalFunctions.GetResourceString("strMultilegTitle");
			mitDone.Text =BriroLixLogic.General.GlobalFunctions.GetResourceString("strCancel");
			mitView.Text =BriroLixLogic.General.GlobalFunctions.GetResourceString("strView");
			this.Text =BriroLixLogic.General.GlobalFunctions.GetResourceString("strMelteRex");
		}

		/// <summary>
		/// inParentForm and ResponseLegs must not be null, since both are read here. Order matters:
		/// mBGImage before any button or paint, mFlightStatusResponse before FixChooseFlightPanel,
		/// and htmlViewer before InitializePnlResponse.
		/// </summary>
		public frmFlightStatusResponse(Form inParentForm,ArrayList ResponseLegs,bool isShowLastResult)
		{
			#region BEGIN Initialize Component + Images
			InitializeComponent();
			this.ClientSize =inParentForm.ClientSize;
            mBGImage =StaticStuff.getSizeBoundImage(eImages.FSTMultiLegBackground);
            pnlResponse.Size =this.ClientSize;
			pnlChooseFlight.Size =this.ClientSize;
			#endregion
			imageLabel1.KeyDown +=new KeyEventHandler(imageLabel1_KeyDown);
			vScrollBar1.Hide();
			#region BEGIN Set events
			mParentForm =inParentForm; 
			InitializeStrings();
			mFlightStatusResponse=ResponseLegs;
			htmlViewer =new BriroLixLogic.Classes.HTMLViewer();
			htmlViewer.Parent=pnlResponse;
			htmlViewer.Size =this.ClientSize;
			htmlViewer.KeyDown +=new KeyEventHandler(imageLabel1_KeyDown);
			#endregion
		
			// Redisplays all given legs without writing them back; an empty list renders nothing
			// because InitializePnlResponse returns early.
			if (isShowLastResult)
			{
				InitializePnlResponse(ResponseLegs,0,ResponseLegs.Count-1);
				pnlChooseFlight.Visible =false;
				pnlResponse.Visible =true;
				this.imageLabel1.Focus();
				this.mnuBar.MenuItems.Remove(this.mitView);
			}
			else
			{
				// Several legs go to the choose panel, and the intro text is formatted with the
				// first leg's carrier code and flight number.
				if (ResponseLegs.Count>1)
				{
					FixChooseFlightPanel();
					pnlChooseFlight.Visible =true;
					pnlResponse.Visible =false;
					BriroLixLogic.DataExchange.FlightLeg leg=(BriroLixLogic.DataExchange.FlightLeg) ResponseLegs[0];
					string MultilegText=BriroLixLogic.General.GlobalFunctions.GetResourceString("fmtMultilegText");
					this.ilText.Width=(this.Width-10);
					this.ilTitle.Width=(this.Width);
					this.ilText.Text=string.Format(MultilegText,leg.CarrierCode+leg.FlightNum);
					ilText.SetTransparentImage(mBGImage);
					ilTitle.SetTransparentImage(mBGImage);
				}
				else 
				{
					// One leg, or none, is stored as range 0 to 0 and shown directly, skipping the
					// choose panel.
					BriroLixLogic.General.GlobalXmlFunctions.WriteLastFlightStatus(ResponseLegs,0,0);
					InitializePnlResponse(ResponseLegs,0,0);
					pnlChooseFlight.Visible =false;
					pnlResponse.Visible =true;
					this.imageLabel1.Focus();
					this.mnuBar.MenuItems.Remove(this.mitView);
				}
			}
			

		}

		/// <summary>
		/// Steps through the HTML anchors with Up and Down, clamped to
		/// 0..htmlViewer.PrNumOfAnchors, and jumps even when already at a limit.
		/// </summary>
		private void imageLabel1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Down)
			{
				if (NextAnchorNum<htmlViewer.PrNumOfAnchors)
				{
					NextAnchorNum++;
				}
				htmlViewer.JumpToAnchor(NextAnchorNum.ToString());
			}
			if (e.KeyCode==Keys.Up)
			{
				if (NextAnchorNum>0)
				{
					NextAnchorNum--;
				}
				htmlViewer.JumpToAnchor(NextAnchorNum.ToString());
			}
		}
		/// <summary>
		/// Starts at 1, the anchor after the summary, so the first Down jumps to 2 and the first Up
		/// to 0, the top of the page.
		/// </summary>
		private int NextAnchorNum =1;

    }

}
