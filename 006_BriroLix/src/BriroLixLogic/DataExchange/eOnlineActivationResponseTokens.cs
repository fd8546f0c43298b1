/*
 * Ordered positions of the fields in an online activation response.
 */
namespace BriroLixLogic.DataExchange
{
	enum OnlineActivationResponseVars {INIT = 0, VERSION, CODE, KEY, ACKTOKEN, DAYS, CREDITS, MESSAGES};
}
