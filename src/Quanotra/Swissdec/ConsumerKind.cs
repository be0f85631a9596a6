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

		/// <summary>
		/// The names the cabinets and services give their consumer: every one of them is the
		/// program's own consumer, <c>Salaires</c>.
		/// </summary>
		Default = Salaires,
		Elm = Salaires,
		Kle = Salaires,
		Registered = Salaires,
		Anonymous = Salaires,

	}

}
