using System;
using System.Linq;
using Alririo;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for declaration fault information.
	/// This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class FaultInformationMemo
	{
		[JsonConstructor]
		public FaultInformationMemo()
		{
		}

		/// <summary>
		/// Only the fault state is carried over; other parts of the fault are not kept in the memo.
		/// </summary>
		public FaultInformationMemo(SalaryDeclarationFault fault)
		{
			this.FaultState = new FaultStateMemo (fault.FaultState);
		}

		/// <summary>Gets or sets the state of the fault.</summary>
		/// <value>The state of the fault.</value>
		[JsonProperty]
		public FaultStateMemo FaultState
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Defines a very light-weight information container for the fault context information
	/// (i.e. containing requestId and employee identifier).
	/// This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class FaultContextMemo
	{
		[JsonConstructor]
		public FaultContextMemo()
		{
		}

		/// <summary>
		/// The context argument is ignored, so this memo always serializes with no members.
		/// </summary>
		public FaultContextMemo(FaultContext faultContext)
		{

		}
	}

	/// <summary>
	/// Defines a very light-weight information container for fault state information.
	/// This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class FaultStateMemo
	{
		[JsonConstructor]
		public FaultStateMemo()
		{
		}

		/// <summary>
		/// Each list is set only when non-empty, so empty lists are omitted from the JSON instead
		/// of written as empty arrays.
		/// </summary>
		public FaultStateMemo(FaultState faultState)
		{
			this.Code = faultState.Code;

			var errors = faultState.Error;
			if (errors.Any()) {
				this.Errors = errors.Select(notification => {return new NotificationMemo(notification);}).ToArray();
			}

			var warnings = faultState.Warning;
			if (warnings.Any()) {
				this.Warnings = warnings.Select(notification => {return new NotificationMemo(notification);}).ToArray();
			}

			var infos = faultState.Info;
			if (infos.Any()) {
				this.Infos = infos.Select(notification => {return new NotificationMemo(notification);}).ToArray();
			}
		}

		[JsonProperty]
		[Newtonsoft.Json.JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public FaultCode Code
		{
			get;
			private set;
		}


		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Errors
		{
			get;
			private set;
		}


		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Warnings
		{
			get;
			private set;
		}


		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Infos
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Defines a very light-weight information container for notifications.
	/// This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class NotificationMemo
	{
		[JsonConstructor]
		public NotificationMemo()
		{
		}

		/// <summary>
		/// QualityLevel is written by name through the enum converter, so renaming enum members
		/// changes the JSON.
		/// </summary>
		public NotificationMemo(INotification notification)
		{
			this.QualityLevel = notification.QualityLevel;
			// Convert.ToInt32 throws if the code cannot be read as a 32-bit integer, for example a
			// non-numeric text.
			this.DescriptionCode = System.Convert.ToInt32 (notification.DescriptionCode);
			this.Description = notification.Description;
		}

		[JsonProperty]
		[Newtonsoft.Json.JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public QualityLevel QualityLevel
		{
			get;
			private set;
		}

		[JsonProperty]
		public int DescriptionCode
		{
			get;
			private set;
		}

		[JsonProperty]
		public string Description
		{
			get;
			private set;
		}
	}
}
