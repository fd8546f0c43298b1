/*
 * Subscription states saved to the registry as these non-sequential integers; any other stored
 * number casts but matches no member.
 */
namespace BriroLixLogic.Subscription
{
	// Defines
	public enum eSubscriptionState:int
	{
		kSubscriptionStatusEvaluationActive				= 17,
		kSubscriptionStatusEvaluationExpired			= 23,
		kSubscriptionStatusSubscribedActive				= 35,
		kSubscriptionStatusExtendedEvaluationActive		= 81,
		kSubscriptionStatusExtendedEvaluationExpired	= 99,
		kSubscriptionStatusSubscribedExpired			= 117,
	}
}
