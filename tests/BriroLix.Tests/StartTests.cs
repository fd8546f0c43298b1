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

		[Fact]
		public void AnExpiredTrialLeavesNoLater()
		{
			TestEnv.Fresh();
			SubscriptionManager.SetExpirationDate(DateTime.Now.AddHours(-1));
			bool laterEnabled = true;
			RunMain(delegate
			{
				frmNag nag = OpenForm<frmNag>();
				if (nag != null)
				{
					laterEnabled = ((MenuItem)TestEnv.Get(nag, "mitLater")).Enabled;
					// Leaving the nag now ends the program (Application.Exit, which would end the test run too):
					// let this test's own nag go on to the Services screen and close that instead.
					nag.GetType().GetField("mCanUseApplication", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(nag, true);
					nag.Close();
					return false;
				}
				frmServices services = OpenForm<frmServices>();
				if (services != null)
				{
					services.Close();
				}
				return services != null;
			});
			Assert.False(laterEnabled);
			Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationExpired, SubscriptionManager.GetSubscriptionState());
		}
	}
}
