/*
 * Integer codes telling payload kinds apart; zero, the enum's default value, is Unknown.
 */
namespace Quanotra.Swissdec.Model.Wipc
{
	public enum PayloadKind : int
	{
		  Unknown	= 0
		, StoreStatus	= 1
		, PingStatus	= 2
		, PingClient	= 3
		, Ack		= 4
	}
}
