using System.ComponentModel;


namespace Quanotra.Swissdec
{
	/// <summary>
	/// The Description text is the display name; members without one fall back to their own name.
	/// </summary>
	public enum ConsumerKind
	{
		Stub,

		[Description ("swissdec distributor")]
		Distributor,

		[Description ("Crésus Salaires")]
		Salaires,

		Senecio,

	}

}
