/*
 * These tests run Subscribe and Extend Trial against the test server, which refuses both requests.
 * They check the message boxes each screen shows and that the subscription state and expiry date
 * are unchanged afterward. The Click helper fills in text boxes and clicks a menu item while a
 * timer collects and closes any message box that opens, so the click can return. The last two
 * tests call SubscriptionManager directly to check the trial's expiry and extension rules.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;
using Xunit;

namespace BriroLix.Tests
{
	// Subscribe and Extend Trial against the server stand-in (which refuses both), and the trial's rules.
	public class SubscriptionTests
	{
		// Fills the screen's text boxes (name, text pairs), clicks inItem and returns the texts of the message boxes it shows.
		private static ArrayList Click(Form inScreen, string inItem, params string[] inTexts)
		{
			// The texts alternate between a text box name and the text to put in it. Boxes not
			// named keep their text from earlier calls.
			for (int i = 0; i < inTexts.Length; i += 2)
			{
				((TextBox)TestEnv.Get(inScreen, inTexts[i])).Text = inTexts[i + 1];
			}
			ArrayList messages = new ArrayList();
			// The timer must start before the click, because a shown message box blocks
			// PerformClick until the box closes. The timer keeps ticking in the box's own message
			// loop, finds the box and closes it.
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				// The open forms are copied into a new list first, because closing a form while
				// looping over Application.OpenForms would change that collection during the loop.
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					// The message box form is matched by its type name, so the test needs no
					// reference to its type.
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add(TestEnv.Get(form, "msgbox_text"));
						form.Close();
					}
				}
			};
			timer.Start();
			((MenuItem)TestEnv.Get(inScreen, inItem)).PerformClick();
			// Disposing the timer stops it, so it cannot close message boxes that later tests
			// open.
			timer.Dispose();
			return messages;
		}

		[Fact]
		public void SubscribeChecksTheCodeThenShowsTheServersRefusal()
		{
			TestEnv.Fresh();
			TestEnv.UseServer();
			StaticStuff.SetImagesArray();
			frmSubscription screen = new frmSubscription(null);
			screen.Show();
			// The code ending in X fails the local check, so the screen shows a resource string
			// and sends nothing to the server.
			ArrayList messages = Click(screen, "mitSubscribe", "txtEmail", "joe@example.com", "txtPassword", "secret1", "txtActivationCode", "BRIROLIX01X");
			// Only the code is replaced here, and the e-mail and password stay from the first
			// click. With a valid code the request reaches the server, and the server's refusal
			// text is what the screen shows.
			messages.AddRange(Click(screen, "mitSubscribe", "txtActivationCode", "BRIROLIX01L"));
			screen.Close();
			Assert.Equal(new object[] { GlobalFunctions.GetResourceString("strNotValidActivationCode"), "This activation code was not accepted. Please check the code, your e-mail and your password." }, messages.ToArray());
			Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationActive, SubscriptionManager.GetSubscriptionState());
		}

		[Fact]
		public void ExtendTrialShowsTheServersRefusalAndKeepsTheExpiry()
		{
			TestEnv.Fresh();
			TestEnv.UseServer();
			// The expiry date recorded after StartEvaluation must still hold after the refused
			// extension.
			SubscriptionManager.StartEvaluation();
			DateTime expiry = SubscriptionManager.GetExpirationDate();
			StaticStuff.SetImagesArray();
			frmExtendEvaluation screen = new frmExtendEvaluation(null);
			screen.Show();
			ArrayList messages = Click(screen, "mitDone", "txtEmail", "joe@example.com", "txtPassword", "secret1");
			screen.Close();
			Assert.Equal(new object[] { "The evaluation period of this device cannot be extended." }, messages.ToArray());
			Assert.Equal(expiry, SubscriptionManager.GetExpirationDate());
			Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationActive, SubscriptionManager.GetSubscriptionState());
		}

		[Fact]
		public void PassingTheExpiryEndsTheEvaluation()
		{
			TestEnv.Fresh();
			SubscriptionManager.StartEvaluation();
			// CanEvaluate also updates the stored state. Once the expiry has passed, it moves the
			// state to the matching expired state, as the asserts below show.
			Assert.True(SubscriptionManager.CanEvaluate());
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive);
			SubscriptionManager.SetExpirationDate(DateTime.Now.AddMinutes(-1));
			Assert.False(SubscriptionManager.CanEvaluate());
			Assert.Equal(eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired, SubscriptionManager.GetSubscriptionState());
			// The expiry date is still in the past, so a plain evaluation expires in the same way
			// as the extended one.
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusEvaluationActive);
			Assert.False(SubscriptionManager.CanEvaluate());
			Assert.Equal(eSubscriptionState.kSubscriptionStatusEvaluationExpired, SubscriptionManager.GetSubscriptionState());
			Assert.False(SubscriptionManager.IsInEvaluation());
		}

		[Fact]
		public void OnlyAFirstEvaluationCanBeExtended()
		{
			TestEnv.Fresh();
			// A fresh store can be extended, and so can an expired first evaluation. An extended
			// evaluation cannot be extended again, and neither can an expired subscription.
			Assert.True(SubscriptionManager.CanExtendEvaluation());
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusEvaluationExpired);
			Assert.True(SubscriptionManager.CanExtendEvaluation());
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive);
			Assert.False(SubscriptionManager.CanExtendEvaluation());
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusSubscribedExpired);
			Assert.False(SubscriptionManager.CanExtendEvaluation());
		}
	}
}
