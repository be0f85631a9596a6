/*
 * Ties the SDS operation names to numbered members through RTagAttribute, with the keys 4 and 5
 * bound to two namespace URIs on the type. Each tag string equals its member name and none carries
 * a key prefix. Values run from 0 to 16 without gaps.
 */
namespace Elm
{
	/// <summary>
	/// The <c>SdsTag</c> enumeration defines the tag names accepted in messages addressed to the SDS.
	/// </summary>
	[Alririo.ComponentModel.RTagAttribute ("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationServiceTypes")]
	[Alririo.ComponentModel.RTagAttribute ("5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationServiceTypes")]
	public enum SdsTag
	{
		/// <summary>
		/// Each name X here has a matching XResponse member at value X + 1, so
		/// CheckInteroperability is 0 and its response is 1.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("CheckInteroperability")]
		CheckInteroperability = 0,

		[Alririo.ComponentModel.RTagAttribute ("CheckInteroperabilityResponse")]
		CheckInteroperabilityResponse = 1,

		[Alririo.ComponentModel.RTagAttribute ("DeclareSalary")]
		DeclareSalary = 2,

		[Alririo.ComponentModel.RTagAttribute ("DeclareSalaryResponse")]
		DeclareSalaryResponse = 3,

		[Alririo.ComponentModel.RTagAttribute ("GetResultFromDeclareSalary")]
		GetResultFromDeclareSalary = 4,

		[Alririo.ComponentModel.RTagAttribute ("GetResultFromDeclareSalaryResponse")]
		GetResultFromDeclareSalaryResponse = 5,

		[Alririo.ComponentModel.RTagAttribute ("GetResultFromSynchronizeContract")]
		GetResultFromSynchronizeContract = 6,

		[Alririo.ComponentModel.RTagAttribute ("GetResultFromSynchronizeContractResponse")]
		GetResultFromSynchronizeContractResponse = 7,

		[Alririo.ComponentModel.RTagAttribute ("GetStatusFromDeclareSalary")]
		GetStatusFromDeclareSalary = 8,

		[Alririo.ComponentModel.RTagAttribute ("GetStatusFromDeclareSalaryResponse")]
		GetStatusFromDeclareSalaryResponse = 9,

		[Alririo.ComponentModel.RTagAttribute ("GetStatusFromSynchronizeContract")]
		GetStatusFromSynchronizeContract = 10,

		[Alririo.ComponentModel.RTagAttribute ("GetStatusFromSynchronizeContractResponse")]
		GetStatusFromSynchronizeContractResponse = 11,

		[Alririo.ComponentModel.RTagAttribute ("Ping")]
		Ping = 12,

		[Alririo.ComponentModel.RTagAttribute ("PingResponse")]
		PingResponse = 13,

		/// <summary>
		/// SalaryDeclarationFault (14) is the only unpaired name, so it flips the parity: before it
		/// requests are even, and after it SynchronizeContract is 15 and its response 16.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("SalaryDeclarationFault")]
		SalaryDeclarationFault = 14,

		[Alririo.ComponentModel.RTagAttribute ("SynchronizeContract")]
		SynchronizeContract = 15,

		[Alririo.ComponentModel.RTagAttribute ("SynchronizeContractResponse")]
		SynchronizeContractResponse = 16,
	}
}
