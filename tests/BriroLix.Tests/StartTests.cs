using System;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;
using Xunit;

namespace BriroLix.Tests
{
	// The start as Main runs it: the trial nag over the Services screen.
	public class StartTests
	{
		/// <summary>
		/// Returns the first visible open form of type T, or null. A hidden instance does not
		/// count.
		/// </summary>
		private static T OpenForm<T>() where T : Form
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form is T && form.Visible)
				{
					return (T)form;
				}
			}
			return null;
		}

		// Runs Main; inStep is called on a timer inside its message loop until it returns true.
		private static void RunMain(Func<bool> inStep)
		{
			// Main runs its own message loop and returns only when the program ends, so each check
			// runs from a timer on that loop, every 200 ms.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				if (inStep())
				{
					timer.Stop();
				}
			};
			timer.Start();
			// Main is private static, so it is reached by reflection; an exception inside it comes
			// out wrapped in TargetInvocationException.
			typeof(MainClass).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			timer.Dispose();
		}

		[Fact]
		public void FirstStartWelcomesWithTheNagAndLaterLeadsToTheServices()
		{
			TestEnv.Fresh();
			frmNag nag = null;
			bool laterEnabled = false;
			int tiles = 0;
			RunMain(delegate
			{
				// Early ticks wait for the nag and click Later; later ticks wait for Services, and
				// closing it ends Main.
				if (nag == null)
				{
					nag = OpenForm<frmNag>();
					if (nag != null)
					{
						laterEnabled = ((MenuItem)TestEnv.Get(nag, "mitLater")).Enabled;
						((MenuItem)TestEnv.Get(nag, "mitLater")).PerformClick();
					}
					return false;
				}
				frmServices services = OpenForm<frmServices>();
				if (services == null)
				{
					return false;
				}
				foreach (Control control in services.Controls)
				{
					tiles += (control is ServiceControl.ServiceCtrl) ? 1 : 0;
				}
				services.Close();
				return true;
			});
			Assert.NotNull(nag);
			Assert.True(laterEnabled);
			Assert.Equal(8, tiles);
			Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationActive, SubscriptionManager.GetSubscriptionState());
		}

		// Past expiry the nag leaves no Later, and leaving it by Extend Trial, Cancel or by Subscribe, Cancel ends the
		// program: Main returns, and the last used service (Clocks) never opens.
		[Fact]
		public void AnExpiredTrialLeavesNoLaterAndLeavingTheNagEndsTheProgram()
		{
			foreach (string[] way in new string[][] { new string[] { "mitExtendTrial", "frmExtendEvaluation" }, new string[] { "mitSubscribe", "frmSubscription" } })
			{
				TestEnv.Fresh();
				SubscriptionManager.SetExpirationDate(DateTime.Now.AddHours(-1));
				GlobalFunctions.WriteUserLastFormToRegistry(1);
				// a fresh program, as each start is
				typeof(MainClass).GetField("mExiting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
				typeof(MainClass).GetField("mLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
				bool laterEnabled = true, serviceOpened = false;
				int ticks = 0;
				RunMain(delegate
				{
					serviceOpened |= OpenForm<frmClocks>() != null;
					foreach (Form form in Application.OpenForms)
					{
						if (form.Visible && form.GetType().Name == way[1])
						{
							// BeginInvoke lets the tick return before the click's modal screens
							// run, so the timer is not stuck inside its own handler.
							form.BeginInvoke(new MethodInvoker(((MenuItem)TestEnv.Get(form, "mitBack")).PerformClick));
							return false;
						}
					}
					frmNag nag = OpenForm<frmNag>();
					if (nag != null)
					{
						laterEnabled = ((MenuItem)TestEnv.Get(nag, "mitLater")).Enabled;
						nag.BeginInvoke(new MethodInvoker(((MenuItem)TestEnv.Get(nag, way[0])).PerformClick));
					}
					else if (++ticks == 50)
					{
						// not ended after 10 s: end the run for the assertion below
						OpenForm<frmServices>().Close();
					}
					return false;
				});
				Assert.False(laterEnabled);
				Assert.False(serviceOpened);
				// A count below 50 shows the program ended by itself, not by the forced close.
				Assert.InRange(ticks, 0, 49);
				Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationExpired, SubscriptionManager.GetSubscriptionState());
			}
		}
	}
}
