using System;
using System.IO;
using System.Linq;

using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for a particular case that tries to
	/// summarize all relevant data. This summary memo is readily persistable (via the .NET
	/// serialization, i.e. is [Serializable]) and can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class CaseMemo
	{
		/// <summary>
		/// Parameterless constructor for Json.NET; setters are private, so values come only from
		/// JSON or the status constructor.
		/// </summary>
		[JsonConstructor]
		public CaseMemo()
		{
		}

		public CaseMemo(CaseStatus status)
		{
			var caseId = status.CaseId;

			// We store the current drawer and relative path so that the COM client
			// can perhaps open the file physically; the path itself is still relative
			// but the drawer information will provide an indication whether we should
			// look in temporary storage, installation support or persistent user app
			// data:

			this.CurrentDrawer = caseId.DrawerId.Kind;
			this.Guid = caseId.Guid;
			this.RelativePath = (string) caseId.RelativePath;

			this.Configuration = caseId.Configuration;

			// Without stored case data, StowingDrawer, State and CreationDate keep their default
			// values.
			var storage = status.StoreCase;
			ICaseManifest manifest = null;

			if (storage != null)
			{
				manifest = storage.Manifest;
				this.StowingDrawer = storage.StowingDrawerKind ();
				this.State = manifest.CaseStateKind ();
				this.CreationDate = manifest.CreationDate ();
			}

			// Only the first receiver is inspected; further receivers do not affect the memo.
			var receiver = status.FirstOrDefault ();

			// An unknown receiver contributes its fault instead of a declaration, so at most one
			// of the two is set here.
			if (receiver != null && receiver.Receiver.IsUnknown)
			{
				this.Fault = receiver.Receiver.Manifest.Data.Fault;
			}
			else if (receiver != null)
			{
				this.Declaration = new DeclarationMemo (status);
			}

			// Fallback to the case's own fault. Skipped when no stored case exists, as manifest is
			// then null.
			if (this.Fault == null && this.Declaration == null && manifest != null)
			{
				this.Fault = manifest.Data.Fault;
			}
		}

		#region Public Properties

		[JsonProperty]
		public Guid Guid
		{
			get;
			private set;
		}

		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public DrawerKind CurrentDrawer
		{
			get;
			private set;
		}

		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public DrawerKind StowingDrawer
		{
			get;
			private set;
		}

		[JsonProperty]
		public string RelativePath
		{
			get;
			private set;
		}

		[JsonProperty]
		public DateTimeOffset CreationDate
		{
			get;
			private set;
		}


		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public Configuration Configuration
		{
			get;
			private set;
		}

		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public CaseStateKind State
		{
			get;
			private set;
		}

		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public DeclarationMemo Declaration
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the fault information.
		/// Can be <c>null</c> if no fault is present.
		/// </summary>
		/// <value>The fault.</value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public ExceptionMemo Fault
		{
			get;
			private set;
		}

		#endregion

		public void Save(IStoreLeafLocation location)
		{
			var json = JsonConvert.SerializeObject
			(
				this,
				Formatting.Indented
			);

			// The parent folder is created first so WriteAllText does not fail on a new location;
			// an existing file is overwritten.
			location.Parent.EnsureExists ();

			File.WriteAllText (location.FullName, json);
		}
	}
}
