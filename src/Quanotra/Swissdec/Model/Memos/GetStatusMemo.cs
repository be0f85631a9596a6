/*
 * Builds JSON snapshots of a status query and of a receiver's answer to it, copying only plain
 * values out of the live bundle objects. GetStatusBundleMemo pairs a request memo, made from the
 * request context and the name of the stored request XML document, with a response memo that
 * exists only when the bundle already carries a response. GetStatusSyncBundleMemo holds only the
 * response memo. ReceiverGetStatusMemo.Create picks an error, success or plain memo from the
 * receiver state kind. The success memo in turn copies notifications, credentials, completion and
 * quittance into smaller memos. Because every class opts in, only members marked JsonProperty
 * reach the JSON.
 */
using System;
using System.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Model.Memos
{
	/// <summary>
	/// UserAgent and DeclarationId carry no JsonProperty, so they are worked out on each access and
	/// are never written to the JSON.
	/// </summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class GetStatusBundleMemo : IGetStatusBundleMemo
	{
		#region Constructors

		/// <summary>
		/// Used by Newtonsoft when reading back; Request and Response are then filled through their
		/// private setters.
		/// </summary>
		[JsonConstructor]
		public GetStatusBundleMemo()
		{
		}

		/// <summary>
		/// Request is always built, but Response only when the bundle implements IResponseBundle,
		/// so a bundle still waiting for its answer gives a memo whose Response is null.
		/// </summary>
		public GetStatusBundleMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			this.Request = new GetStatusRequestMemo (dataBundle, bundle);

			var responseBundle = bundle as IResponseBundle;
			if (responseBundle != null)
			{
				this.Response = new GetStatusResponseMemo(dataBundle, responseBundle);
			}
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public GetStatusRequestMemo Request
		{
			get;
			private set;
		}

		[JsonProperty]
		public GetStatusResponseMemo Response
		{
			get;
			private set;
		}

		public UserAgent UserAgent
		{
			// The null-conditional lets a request-only memo return null here instead of throwing.
			get { return this.Response?.UserAgent; }
		}

		public string DeclarationId
		{
			// This memo always returns null here, whereas the sync memo reads the value from its
			// response.
			get { return null; }
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class GetStatusRequestMemo
	{
		#region Constructors

		[JsonConstructor]
		public GetStatusRequestMemo()
		{
		}

		public GetStatusRequestMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			// The as-cast gives null for any other request type, and the member access then
			// throws, so bundle.Request must be a GetStatusRequest.
			var requestContext = (bundle.Request as GetStatusRequest).RequestContext;
			this.RequestId   = requestContext.RequestId;
			this.RequestDate = requestContext.TransmissionDate;

			// Needs a stored request message with an XML document, otherwise this throws.
			var document = dataBundle.GetMessage (MessageKind.Request).GetDocument (DocumentKind.Xml);
			// Only the stored document's name is kept, not its content.
			this.FileName = document.Id.Name;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public string FileName
		{
			get;
			private set;
		}

		[JsonProperty]
		public string RequestId
		{
			get;
			private set;
		}

		[JsonProperty]
		public DateTimeOffset RequestDate
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class GetStatusResponseMemo
	{
		#region Constructors

		[JsonConstructor]
		public GetStatusResponseMemo()
		{
		}

		/// <summary>
		/// dataBundle must hold a stored response message with an XML document, because GetDocument
		/// is called on it with no check.
		/// </summary>
		public GetStatusResponseMemo(IStoreBundle dataBundle, IResponseBundle responseBundle)
		{
			var document = dataBundle.GetMessage (MessageKind.Response).GetDocument (DocumentKind.Xml);
			this.FileName     = document.Id.Name;

			// Kept in a field only to serve UserAgent and DeclarationId; it is not serialised, so
			// on a memo read back from JSON UserAgent is null and DeclarationId throws.
			this.response = responseBundle.Response as GetStatusResponse;
			// A response of any type other than GetStatusResponse leaves the field null, and this
			// line then throws.
			var context = this.response.ResponseContext;
			this.ResponseId   = context.ResponseId;
			this.ResponseDate = context.TransmissionDate;

			this.State        = this.response.StateKind;

			// With no Plausible part, Warnings and Infos both stay null.
			var plausible = this.response.PlausibilityState.Plausible;
			if (plausible != null)
			{
				var warnings = plausible.Warning;
				// An empty list leaves the array null rather than empty: for example, two warnings
				// and no infos give a two-element Warnings array and a null Infos.
				if (warnings.Any ())
				{
					this.Warnings = warnings.Select (notification => new NotificationMemo (notification)).ToArray ();
				}

				var infos = plausible.Info;
				if (infos.Any ())
				{
					this.Infos = infos.Select (notification => new NotificationMemo (notification)).ToArray ();
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// StringEnumConverter writes the enum member's name rather than its number.
		/// </summary>
		[JsonProperty]
		[JsonConverter (typeof(StringEnumConverter))]
		public RequestStateKind State
		{
			get;
			private set;
		}

		[JsonProperty]
		public string FileName
		{
			get;
			private set;
		}

		[JsonProperty]
		public string ResponseId
		{
			get;
			private set;
		}

		[JsonProperty]
		public DateTimeOffset ResponseDate
		{
			get;
			private set;
		}

		[JsonProperty]
		public NotificationMemo[] Warnings
		{
			get;
			private set;
		}

		[JsonProperty]
		public NotificationMemo[] Infos
		{
			get;
			private set;
		}

		public UserAgent UserAgent
		{
			get { return this.response?.ResponseContext.UserAgent; }
		}

		public string DeclarationId
		{
			get { return this.response.ResponseContext.DeclarationId; }
		}

		#endregion

		private readonly GetStatusResponse response;
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class GetStatusSyncBundleMemo : IGetStatusBundleMemo
	{
		#region Constructors

		/// <summary>
		/// The bundle must be an IResponseBundle. Otherwise null is passed on and the response memo
		/// constructor throws when it reads its Response.
		/// </summary>
		public GetStatusSyncBundleMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			var responseBundle = bundle as IResponseBundle;
			this.Response = new GetStatusResponseMemo(dataBundle, responseBundle);
		}

		#endregion

		[JsonProperty]
		public GetStatusRequestMemo Request
		{
			// This getter always returns null and has no setter, so the JSON always shows Request
			// as null and a value read back is not applied.
			get { return null; }
		}

		[JsonProperty]
		public GetStatusResponseMemo Response
		{
			get;
			private set;
		}

		public UserAgent UserAgent
		{
			// Not null-guarded; the response memo's source object is not restored from JSON,
			// so this is null on a memo read back.
			get { return this.Response.UserAgent; }
		}

		public string DeclarationId
		{
			get { return this.Response.DeclarationId; }
		}

		/// <summary>
		/// Newtonsoft can call this private constructor because it is marked JsonConstructor.
		/// </summary>
		[JsonConstructor]
		private GetStatusSyncBundleMemo()
		{
		}
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class ReceiverGetStatusErrorMemo : ReceiverGetStatusMemo
	{
		#region Constructors

		[JsonConstructor]
		public ReceiverGetStatusErrorMemo()
		{
		}

		/// <summary>
		/// The base constructor fixes State to Error, and the two text fields are copied as they
		/// stand.
		/// </summary>
		public ReceiverGetStatusErrorMemo(IPlausibilityError error)
			: base (ReceiverStateKind.Error)
		{
			this.EndUserInformation = error.EndUserInformation;
			this.DetailInformation = error.DetailInformation;

			// FaultInformation stays null when the error carries none.
			if (error.FaultInformation != null)
			{
				this.FaultInformation = new FaultInformationMemo(error.FaultInformation);
			}
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public string EndUserInformation
		{
			get;
			private set;
		}

		[JsonProperty]
		public string DetailInformation
		{
			get;
			private set;
		}

		[JsonProperty]
		public FaultInformationMemo FaultInformation
		{
			get;
			set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class ReceiverGetStatusMemo
	{
		#region Constructors

		/// <summary>
		/// Dispatches on the state kind. For example, Kind Success gives a success memo built from
		/// the state's ReferenceId.DomainId and its Success part, while any kind other than Error
		/// or Success gives a plain memo that holds only the kind.
		/// </summary>
		public static ReceiverGetStatusMemo Create(IReceiverState state)
		{
			var kind = state.Kind;
			switch (kind)
			{
				case ReceiverStateKind.Error:
					return new ReceiverGetStatusErrorMemo (state.Error);

				case ReceiverStateKind.Success:
					return ReceiverGetStatusSuccessMemo.Create(state.ReferenceId.DomainId, state.Success);

				default:
					return new ReceiverGetStatusMemo(kind);
			}
		}

		[JsonConstructor]
		public ReceiverGetStatusMemo()
		{
		}

		public ReceiverGetStatusMemo(ReceiverStateKind stateKind)
		{
			this.State = stateKind;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Order = int.MinValue places State ahead of every other property, including those the
		/// subclasses add, so readers see the kind first.
		/// </summary>
		[JsonProperty (Order = int.MinValue)]
		[JsonConverter(typeof(StringEnumConverter))]
		public ReceiverStateKind State
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class ReceiverGetStatusSuccessMemo : ReceiverGetStatusMemo
	{
		#region Constructors

		public static ReceiverGetStatusSuccessMemo Create(DomainId domain, IPlausibilitySuccess success)
		{
			return new ReceiverGetStatusSuccessMemo(domain, success);
		}

		[JsonConstructor]
		protected ReceiverGetStatusSuccessMemo()
		{
		}

		protected ReceiverGetStatusSuccessMemo(DomainId domain, IPlausibilitySuccess success)
			: base (ReceiverStateKind.Success)
		{
			var notifications = success.Notifications;
			// notifications.Code must carry a value here, since Value is read with no check.
			this.Code = notifications.Code.Value;

			var warnings = notifications.Warning;
			// Same empty-to-null rule as the response memo: no warnings or infos leaves these
			// arrays null.
			if (warnings.Any ())
			{
				this.Warnings = warnings.Select (notification => new NotificationMemo (notification)).ToArray ();
			}

			var infos = notifications.Info;
			if (infos.Any ())
			{
				this.Infos = infos.Select (notification => new NotificationMemo (notification)).ToArray ();
			}

			// Credentials, Completion and ProcessFinished each stay null when the success part
			// lacks them.
			var credentials = success.Credentials;
			if (credentials != null)
			{
				this.Credentials = new CredentialsMemo (credentials);
			}

			var completion = success.Completion;
			if (completion != null)
			{
				this.Completion = new CompletionMemo (completion);
			}

			this.CompletionUrl = success.GetCompletionUrl ();

			var processFinished = success.ProcessFinished;
			if (processFinished != null)
			{
				this.ProcessFinished = new TaxQuittanceMemo(processFinished);
			}
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		[JsonConverter (typeof(StringEnumConverter))]
		public SuccessCode Code
		{
			get;
			private set;
		}

		[JsonProperty]
		public NotificationMemo[] Warnings
		{
			get;
			private set;
		}

		[JsonProperty]
		public NotificationMemo[] Infos
		{
			get;
			private set;
		}

		[JsonProperty]
		public CredentialsMemo Credentials
		{
			get;
			private set;
		}

		[JsonProperty]
		public CompletionMemo Completion
		{
			get;
			private set;
		}

		[JsonProperty]
		public string CompletionUrl
		{
			get;
			private set;
		}

		[JsonProperty]
		public TaxQuittanceMemo ProcessFinished
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class CompletionMemo
	{
		#region Constructors

		[JsonConstructor]
		public CompletionMemo()
		{
		}

		/// <summary>
		/// Copies the link and the expiry date. ExpiryDate is a non-nullable DateTime, so it is
		/// always written.
		/// </summary>
		public CompletionMemo(AccessInfo completion)
		{
			this.Url = completion.Url;
			this.ExpiryDate = completion.ExpiryDate;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public string Url
		{
			get;
			private set;
		}

		[JsonProperty]
		public DateTime ExpiryDate
		{
			get;
			private set;
		}

		#endregion
	}

	[JsonObject (MemberSerialization.OptIn)]
	public class CredentialsMemo
	{
		#region Constructors

		[JsonConstructor]
		public CredentialsMemo()
		{
		}

		/// <summary>
		/// Key and Password are copied as they stand and are both written to the JSON.
		/// </summary>
		public CredentialsMemo(Credentials credentials)
		{
			this.Key = credentials.Key;
			this.Password = credentials.Password;
		}

		#endregion

		#region Public Methods

		[JsonProperty]
		public string Key
		{
			get;
			private set;
		}

		[JsonProperty]
		public string Password
		{
			get;
			private set;
		}

		#endregion
	}
}
