/*
 * Keeps the trial and subscription status in the registry and decides from it what the application
 * may do and which texts it shows. Every query reads the stored state again through
 * GetSubscriptionState, so nothing is held between calls. The Set methods write straight to a key
 * under the local machine root. The expiration moment is stored as a tick count. CanEvaluate is
 * where a passed expiration turns an active trial into its expired state, while Expire makes that
 * move at once without looking at the date.
 */
using System;
using BriroLixLogic.General;

using OpenNETCF.Win32;

namespace BriroLixLogic.Subscription
{
    // Defines
    /// <summary>
    /// Summary description for SubscriptionManager.
    /// </summary>
    public class SubscriptionManager
	{
		// Defines
		const string kSubscriptionStatusKey		= "dy4fye";
		/// <summary>
		/// Both trial lengths are one day. StartEvaluation and ExtendEvaluation turn them into a
		/// TimeSpan of that many days.
		/// </summary>
		const int kEvaluationPeriodInDays		= 1;
		const int kExtendedEvaluationPeriodInDays = 1;
		
		/// <summary>
		/// Both Set methods write to this root key under the local machine hive.
		/// </summary>
		const string kMelteRexRootKeyName      = @"Software\FenroFen\WorldMate";
		const string kTrialExpirationDateKey    = @"Count";

		public SubscriptionManager()
		{}

        /// <summary>
        /// True for every state except an active subscription, including the expired states and any
        /// unlisted stored number.
        /// </summary>
        public static bool ShowLandingPage() 
		{
			eSubscriptionState inState			= GetSubscriptionState();
			if(inState != eSubscriptionState.kSubscriptionStatusSubscribedActive)
			{
				return true;
			}
			return false;
		}

		public static bool IsInEvaluation() 
		{
			eSubscriptionState inState			= GetSubscriptionState();
			if(inState == eSubscriptionState.kSubscriptionStatusEvaluationActive ||
				inState == eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive) {
				return true;
			}

			return false;
		}

		public static bool CanEvaluate() 
		{
			eSubscriptionState inState			= GetSubscriptionState();

			if(inState == eSubscriptionState.kSubscriptionStatusEvaluationActive ||
				inState == eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive) {
				// If no expiration is stored, GetExpirationDate records the current time first.
				DateTime expDate				= GetExpirationDate();
				DateTime now					= DateTime.Now;

				// Example: with an expiration at 10:00 and the time now 10:05, EvaluationActive
				// becomes EvaluationExpired and the method returns false. On this path, this is
				// the only place the stored state changes.
				if(now > expDate) {
					if(inState == eSubscriptionState.kSubscriptionStatusEvaluationActive)
					{
						SetSubscriptionState(eSubscriptionState.kSubscriptionStatusEvaluationExpired);
					}
					if(inState == eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive)
					{
						SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired);
					}

					return false;
				}
				return true;
			}

			return false;

		}
		
		public static bool CanExtendEvaluation() 
		{
			eSubscriptionState inState			= GetSubscriptionState();
			
			switch(inState) 
			{
				// Only a trial that was never extended, or an active subscription, may be
				// extended. Stored numbers not in the list also reach the true branch.
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive:
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired:
				case eSubscriptionState.kSubscriptionStatusSubscribedExpired:
					return false;
			}

			return true;
		
		}

		/// <summary>
		/// Only the expiration is written and the state is left as it is. GetSubscriptionState
		/// reports EvaluationActive when no state is stored. The method always returns true.
		/// </summary>
		public static bool StartEvaluation() 
		{
			DateTime evalDate					= DateTime.Now;
			TimeSpan evalSpan					= new TimeSpan(kEvaluationPeriodInDays, 0, 0, 0);
			evalDate							= evalDate + evalSpan;			
			SetExpirationDate(evalDate);

			
			return true;
		}

		public static bool ExtendEvaluation() 
		{
			DateTime evalDate					= DateTime.Now;
			// The extension starts from the later of now and the stored expiration. With five
			// hours left, the new expiration is one day and five hours from now. A trial that has
			// already lapsed gets one day from now.
			if(GetExpirationDate() > evalDate) {
				evalDate						= GetExpirationDate();
			}

			TimeSpan evalSpan					= new TimeSpan(kExtendedEvaluationPeriodInDays, 0, 0, 0);
			
			evalDate							= evalDate + evalSpan;
			SetExpirationDate(evalDate);
			
			// The state is set without calling CanExtendEvaluation; that check is left to the
			// caller.
			SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive);

			return true;
		}
		
		public static eSubscriptionState GetSubscriptionState()
		{
			// A missing or unreadable value falls back to EvaluationActive. The stored text is
			// parsed as a number and cast, so a number outside the enum passes through unchanged
			// and lands in the default branches of the other methods.
			eSubscriptionState inState			= eSubscriptionState.kSubscriptionStatusEvaluationActive;
			
			try
			{
				object iState					= GlobalFunctions.GetValFromRegistry(kSubscriptionStatusKey);
				if(iState != null) {
					inState						= (eSubscriptionState)Convert.ToInt64(iState.ToString());
				}
			}
			catch	// Exception handling
			{}

			return inState;
		}

		public static void SetSubscriptionState (eSubscriptionState inState)
		{
			RegistryKey subKey					= null;
			
			subKey								= Registry.LocalMachine.CreateSubKey(kMelteRexRootKeyName); 
			subKey.SetValue(kSubscriptionStatusKey, (int)inState);
		}
		

		public static DateTime GetExpirationDate()
		{
			DateTime expDate					= DateTime.Now;
			
			try
			{
				object expDateIso				= GlobalFunctions.GetValFromRegistry(kTrialExpirationDateKey);
				if(expDateIso != null) {
					// The value is a tick count, as written by SetExpirationDate, not a formatted
					// date.
					expDate						= new DateTime(Convert.ToInt64(expDateIso));
				} else {
					// A missing date is stored as the current time, so later calls see that same
					// moment. On a parse error, the current time is returned without being
					// written.
					SetExpirationDate(expDate);
				}
			}
			catch	// Exception handling
			{}

			return expDate;
		}
		
		public static void SetExpirationDate(DateTime inExpirationDate) 
		{
			RegistryKey subKey					= null;
			
			subKey								= Registry.LocalMachine.CreateSubKey(kMelteRexRootKeyName); 
			// Ticks are stored as a decimal string, which GetExpirationDate converts back with
			// Convert.ToInt64.
			subKey.SetValue(kTrialExpirationDateKey, inExpirationDate.Ticks.ToString());
		}

		public static string GetSubscriptionStateText() 
		{
			string strText						= "";
			switch(GetSubscriptionState()) {
				case eSubscriptionState.kSubscriptionStatusEvaluationActive:
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive:
					strText						= GlobalFunctions.GetResourceString("IDS_B1_1");
					break;
				case eSubscriptionState.kSubscriptionStatusEvaluationExpired:
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired:
					strText						= GlobalFunctions.GetResourceString("IDS_B1_2");
					break;
				case eSubscriptionState.kSubscriptionStatusSubscribedActive:
					strText						= GlobalFunctions.GetResourceString("IDS_B1_3");
					break;
				case eSubscriptionState.kSubscriptionStatusSubscribedExpired:
				// Unlisted state numbers get the same text as SubscribedExpired.
				default:
					strText						= GlobalFunctions.GetResourceString("IDS_B1_4");
					break;
			}

			return strText;
		}

		public static string GetSubscriptionA2Text() 
		{
			string strText						= "";
			// Subscribed states and unlisted numbers leave the text empty.
			switch(GetSubscriptionState()) {
				case eSubscriptionState.kSubscriptionStatusEvaluationActive:
					strText						= GlobalFunctions.GetResourceString("IDS_A2_1");
					break;
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive:
					strText						= GlobalFunctions.GetResourceString("IDS_A2_2");
					break;
				case eSubscriptionState.kSubscriptionStatusEvaluationExpired:
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired:
					strText						= GlobalFunctions.GetResourceString("IDS_A2_3");
					break;
			}

			return strText;
		}

		public static string GetSubscriptionA3Text()
		{
			string strText						= "";

			eSubscriptionState inState			= GetSubscriptionState();
			// Only the two states of a trial that was never extended get this text; all others
			// return an empty string.
			if(inState == eSubscriptionState.kSubscriptionStatusEvaluationActive ||
				inState == eSubscriptionState.kSubscriptionStatusEvaluationExpired)
			{
				strText							= GlobalFunctions.GetResourceString("IDS_A3");
			}

			return strText;
		}

		/// <summary>
		/// Moves the current state to the expired member of its own group without looking at the
		/// date. Unlisted numbers become SubscribedExpired.
		/// </summary>
		public static void Expire()
		{
			switch(GetSubscriptionState())
			{
				case eSubscriptionState.kSubscriptionStatusEvaluationActive:
				case eSubscriptionState.kSubscriptionStatusEvaluationExpired:
					SetSubscriptionState(eSubscriptionState.kSubscriptionStatusEvaluationExpired);
					break;
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive:
				case eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired:
					SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired);
					break;
				case eSubscriptionState.kSubscriptionStatusSubscribedActive:
				case eSubscriptionState.kSubscriptionStatusSubscribedExpired:
				default:
					SetSubscriptionState(eSubscriptionState.kSubscriptionStatusSubscribedExpired);
					break;
			}
		}
	}
}
