using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.DataExchange;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	public class FlightTests
	{
		// The flight screen as the program opens it, its requests going to the server stand-in.
		private static frmFlightStatus Open()
		{
			TestEnv.Fresh();
			TestEnv.UseServer();
			StaticStuff.SetImagesArray();
			return new frmFlightStatus(new Form());
		}

		// The text the response screen shows.
		private static string Shown(Form inResponse)
		{
			// The shown text is the text of the viewer's first child control.
			return ((Control)TestEnv.Get(inResponse, "htmlViewer")).Controls[0].Text;
		}

		// Clicks inItem of the flight screen, asking for inCode inNumber; each dialog it opens is closed,
		// the response screen after inDialog has seen it. Returns the texts of the message boxes.
		private static string Click(frmFlightStatus inForm, string inItem, string inCode, string inNumber, Action<Form> inDialog)
		{
			string texts = "";
			((Control)TestEnv.Get(inForm, "ilAirlineCode")).Text = inCode;
			((Control)TestEnv.Get(inForm, "txtFlight")).Text = inNumber;
			Timer timer = new Timer();
			// Each tick closes at most one modal dialog, so a chain of dialogs is closed one per
			// 600 ms tick.
			timer.Interval = 600;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						// Message boxes have a msgbox_text field. Any other modal form is the
						// response screen.
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						if (text != null)
							texts += text.GetValue(form) + "|";
						else
							inDialog(form);
						form.Close();
						break;
					}
				}
			};
			timer.Start();
			((MenuItem)TestEnv.Get(inForm, inItem)).PerformClick();
			// Disposing also stops the timer.
			timer.Dispose();
			// no stray screen or timer of this one for the tests after
			inForm.Hide();
			((Timer)TestEnv.Get(inForm, "FrmUsertimer")).Enabled = false;
			return texts;
		}

		[Fact]
		public void KnownFlightsLegReachesTheResponseScreenAndIsKept()
		{
			string shown = null, last = null;
			Click(Open(), "mitGetFlightStatus", "LY", "1", delegate(Form inForm) { shown = Shown(inForm); });
			Assert.Contains("Depart: TLV (Ben Gurion International)", shown);
			Assert.Contains("Arrive: JFK (John F. Kennedy International)", shown);

			// after a restart: among the recent queries, and the last result
			frmFlightStatus again = new frmFlightStatus(new Form());
			Assert.Equal("LY 1", ((ComboBox)TestEnv.Get(again, "cmbRecentQueries")).Items[1].ToString());
			Click(again, "mitShowLastResult", "", "", delegate(Form inForm) { last = Shown(inForm); });
			Assert.Equal(shown, last);
		}

		// Missing, malformed and unknown numbers, and no connection: each its message; the screen marks itself the last one.
		[Fact]
		public void WrongFlightsShowTheirMessages()
		{
			frmFlightStatus form = Open();
			// Every message box adds its text and "|". Exact equality therefore means exactly one
			// box opened.
			Assert.Equal(GlobalFunctions.GetResourceString("strPleaseEnterAFlighNumber") + "|", Click(form, "mitGetFlightStatus", "LY", "", null));
			Assert.Equal(GlobalFunctions.GetResourceString("strPleaseEnterAValidFlighNumber") + "|", Click(form, "mitGetFlightStatus", "LY", "1a", null));
			Assert.Contains("No flight LY 999 was found", Click(form, "mitGetFlightStatus", "LY", "999", null));
			TestEnv.NoServer();
			Assert.Equal(GlobalFunctions.GetResourceString("strConnectionToInternetFailed") + "|", Click(form, "mitGetFlightStatus", "LY", "1", null));
			// 5 is the value that reopens the flight screen.
			Assert.Equal(5, GlobalFunctions.GetValFromRegistry("UserLastForm"));
			// Failed queries leave no recent-queries file.
			Assert.False(File.Exists(Path.Combine(GlobalFunctions.AssemblyPath, "RecentFlightStatusQueries.xml")));
		}

		// A reply with a new carrier list replaces Airlines.xml.
		[Fact]
		public void CarrierListRefreshesTheAirlines()
		{
			frmFlightStatus form = Open();
			// Emptied before the request. The reply's carrier list then replaces Airlines.xml,
			// with 15 entries.
			GlobalFunctions.GetGlobals().PrCLtoken = "";
			Click(form, "mitGetFlightStatus", "LY", "1", delegate { });
			Assert.Equal(15, GlobalXmlFunctions.ReadAirlines().Count);
		}

		// Three legs: the whole flight, the first two legs or the last two; Down twice then View shows the last two legs
		// with their times, terminals and gates.
		[Fact]
		public void MultiLegFlightOffersTheChoiceThenShowsTheChosenLegs()
		{
			string choices = "", shown = null;
			Click(Open(), "mitGetFlightStatus", "UA", "890", delegate(Form inForm)
			{
				foreach (Control label in (Control[])TestEnv.Get(inForm, "chooseLabels"))
					choices += label.Text + ",";
				// From the first choice, two Downs reach the third, SFO - SIN.
				for (int i = 0; i < 2; i++)
					inForm.GetType().GetMethod("frmFlightStatusResponse_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inForm, new object[] {null, new KeyEventArgs(Keys.Down)});
				((MenuItem)TestEnv.Get(inForm, "mitView")).PerformClick();
				shown = Shown(inForm);
			});
			Assert.Equal("ORD - SIN,ORD - NRT,SFO - SIN,", choices);
			Assert.Contains("Depart: SFO (San Francisco International)", shown);
			Assert.Contains("11:50 AM", shown);
			Assert.Contains("Terminal I Gate G98", shown);
			Assert.Contains("Arrive: SIN (Changi)", shown);
			Assert.DoesNotContain("ORD", shown);
			Assert.EndsWith("B789", shown.TrimEnd());
			// The two shown legs are kept as the last result.
			Assert.Equal(2, GlobalXmlFunctions.ReadLastFlightStatus().Count);
		}

		[Fact]
		public void ParseReadsTheLegsAndNotABrokenReply()
		{
			TestEnv.Fresh();
			// Fields named f0 to f43, so each read value shows its position: carrier 0, departure
			// 8, arrival 26, baggage claim 42 and its change 43.
			string[] fields = new string[44];
			for (int i = 0; i < fields.Length; i++)
				fields[i] = "f" + i;
			FlightStatusResponse reply = new FlightStatusResponse();
			reply.Parse("1|1.00|0|0|0|14|0|#~2.00|WM_ST|1.00|1|CL1|#~LY^El Al|BA^British Airways~" + string.Join("|", fields) + "~");
			FlightLeg leg = (FlightLeg)Assert.Single(reply.Legs);
			Assert.Equal("f0 f8 f26 f42 f43", leg.CarrierCode + " " + leg.DepartureAirportCode + " " + leg.ArrivalAirportCode + " " + leg.BaggageClaim + " " + leg.BaggageClaimChanged);
			Assert.Equal(2, reply.CarrierList.Length);

			reply = new FlightStatusResponse();
			// A reply without the expected sections gives the parsing error and no legs.
			reply.Parse("garbage");
			Assert.Equal(eSamServerErrorCodes.GENERR_REQUEST_PARSING, reply.PrErrorCode);
			Assert.Empty(reply.Legs);
		}
	}
}
