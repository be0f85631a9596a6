/*
 * These classes turn a status exchange (request and response) and a receiver's processing state
 * into memos that can be stored as JSON. Each memo has an empty constructor marked for Json.NET to
 * use when reading JSON back, plus a constructor that copies values from the live bundle or model
 * objects. Only members marked with JsonProperty are written, and private setters keep the copied
 * values fixed. GetStatusBundleMemo always records the request and records the response only when
 * one exists. GetStatusSyncBundleMemo records only the response. ReceiverGetStatusMemo.Create
 * picks an error, success or plain memo based on the receiver state kind.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class GetStatusBundleMemo : IGetStatusBundleMemo
    {
        [JsonConstructor]
        public GetStatusBundleMemo()
        {
        }

        /// <summary>
        /// The request memo is always built, because the stored bundle always holds the request
        /// XML. The response memo is built only when the bundle is an IResponseBundle; otherwise
        /// Response stays null and is left out of the JSON.
        /// </summary>
        public GetStatusBundleMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            this.Request  = new GetStatusRequestMemo (dataBundle, bundle);

            var responseBundle = bundle as IResponseBundle;
            if (responseBundle != null)
            {
                this.Response = new GetStatusResponseMemo (dataBundle, responseBundle);
            }
        }

        [JsonProperty]
        public GetStatusRequestMemo Request
        {
            get;
            private set;
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public GetStatusResponseMemo Response
        {
            get;
            private set;
        }


        /// <summary>
        /// Null when no response was recorded, because of the null-conditional operator.
        /// </summary>
        public UserAgent UserAgent => this.Response?.UserAgent;

        /// <summary>
        /// Always null for this memo kind, while the sync variant reads the value from its
        /// response.
        /// </summary>
        public string DeclarationId => null;
    }

    [JsonObject (MemberSerialization.OptIn)]
    public class GetStatusRequestMemo
    {
        [JsonConstructor]
        public GetStatusRequestMemo()
        {
        }

        /// <summary>
        /// Copies the request id and transmission date from the request context, and the file name
        /// from the stored request document.
        /// </summary>
        public GetStatusRequestMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            // Precondition: bundle.Request must be a GetStatusRequest, because the `as` cast
            // yields null otherwise and reading RequestContext then throws.
            var getStatusRequest  = (bundle.Request as GetStatusRequest).RequestContext;
            this.RequestId        = getStatusRequest.RequestId;
            this.RequestDate      = getStatusRequest.TransmissionDate;

            // The file name comes from the stored XML document of the request message,
            // which must exist.
            var document          = dataBundle.GetMessage (MessageKind.Request).GetDocument (DocumentKind.Xml);
            this.FileName         = (string) document.Id.Name;
        }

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
    }

    [JsonObject (MemberSerialization.OptIn)]
    public class GetStatusResponseMemo
    {
        /// <summary>
        /// Not serialized, so after deserialization this stays null, UserAgent is null and
        /// DeclarationId throws; they work only on instances built from a live response.
        /// </summary>
        private readonly GetStatusResponse response;

        /// <summary>
        /// Reads the file name from the stored response XML, then copies id, date and state from
        /// the live response. Warnings and infos come from the plausible branch of the response's
        /// plausibility state.
        /// </summary>
        public GetStatusResponseMemo(IStoreBundle dataBundle, IResponseBundle responseBundle)
        {
            var responseDocument = dataBundle.GetMessage (MessageKind.Response).GetDocument (DocumentKind.Xml);
            this.FileName = (string) responseDocument.Id.Name;

            // Precondition: the bundle's response must be a GetStatusResponse, or the next line
            // throws on a null reference.
            this.response = responseBundle.Response as GetStatusResponse;
            var context = this.response.ResponseContext;

            this.ResponseId   = context.ResponseId;
            this.ResponseDate = context.TransmissionDate;
            this.State        = this.response.StateKind;

            // When the response is not plausible, this is null, so Warnings and Infos stay null
            // and are left out of the JSON.
            var successStatus   = this.response.PlausibilityState.Plausible;
            if (successStatus  != null)
            {
                var warnings = successStatus.Warning;
                // Empty lists keep the arrays null, so the JSON omits them instead of writing [].
                // Example: two warnings and no infos give a two-element Warnings array and no
                // Infos key.
                if (warnings.Any ())
                {
                    this.Warnings = warnings.Select (notification => new NotificationMemo (notification)).ToArray ();
                }

                var infos = successStatus.Info;
                if (infos.Any ())
                {
                    this.Infos = infos.Select (notification => new NotificationMemo (notification)).ToArray ();
                }
            }
        }

        [JsonConstructor]
        public GetStatusResponseMemo()
        {
        }




        /// <summary>
        /// StringEnumConverter writes the enum member name instead of its number.
        /// </summary>
        [JsonProperty]
        [JsonConverter (typeof (StringEnumConverter))]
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


        public UserAgent UserAgent
        {
            get
            {
                return this.response?.ResponseContext.UserAgent;
            }
        }


        public string DeclarationId
        {
            get
            {
                return this.response.ResponseContext.DeclarationId;
            }
        }
    }

    [JsonObject (MemberSerialization.OptIn)]
    public class GetStatusSyncBundleMemo : IGetStatusBundleMemo
    {
        [JsonConstructor]
        private GetStatusSyncBundleMemo()
        {
        }

        /// <summary>
        /// Precondition: bundle must be an IResponseBundle. Otherwise responseBundle is null, and
        /// the response memo constructor throws when it reads responseBundle.Response.
        /// </summary>
        public GetStatusSyncBundleMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            var responseBundle    = bundle as IResponseBundle;
            this.Response         = new GetStatusResponseMemo (dataBundle, responseBundle);
        }


        /// <summary>
        /// Always null. Because it is marked JsonProperty without NullValueHandling.Ignore, the
        /// JSON contains a null Request key. Having no setter, it is not filled when the JSON is
        /// read back.
        /// </summary>
        [JsonProperty]
        public GetStatusRequestMemo Request
        {
            get
            {
                return null;
            }
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public GetStatusResponseMemo Response
        {
            get;
            private set;
        }


        /// <summary>
        /// Unlike the non-sync memo, this reads Response without a null check.
        /// </summary>
        public UserAgent UserAgent
        {
            get
            {
                return this.Response.UserAgent;
            }
        }


        public string DeclarationId
        {
            get
            {
                return this.Response.DeclarationId;
            }
        }
    }




    [JsonObject (MemberSerialization.OptIn)]
    public class ReceiverGetStatusErrorMemo : ReceiverGetStatusMemo
    {
        [JsonConstructor]
        public ReceiverGetStatusErrorMemo()
        {
        }

        /// <summary>
        /// Sets the state to Error and copies the error texts. Fault information is wrapped only
        /// when present, so a missing fault is left out of the JSON.
        /// </summary>
        public ReceiverGetStatusErrorMemo(IPlausibilityError error)
            : base (ReceiverStateKind.Error)
        {
            this.EndUserInformation = error.EndUserInformation;
            this.DetailInformation = error.DetailInformation;
            if (error.FaultInformation != null)
            {
                this.FaultInformation = new FaultInformationMemo (error.FaultInformation);
            }
        }


        [JsonProperty]
        public string EndUserInformation
        {
            get;
            private set;
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string DetailInformation
        {
            get;
            private set;
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public FaultInformationMemo FaultInformation
        {
            get;
            set;
        }
    }


    [JsonObject (MemberSerialization.OptIn)]
    public class ReceiverGetStatusMemo
    {
        /// <summary>
        /// Chooses the memo type from the state kind. Error uses state.Error. Success passes the
        /// domain of the reference id together with state.Success. Any other kind gets a base memo
        /// that carries only the kind.
        /// </summary>
        public static ReceiverGetStatusMemo Create(IReceiverState state)
        {
            var stateKind = state.Kind;

            switch (stateKind)
            {
                case ReceiverStateKind.Error:
                    return new ReceiverGetStatusErrorMemo (state.Error);

                case ReceiverStateKind.Success:
                    var domainId = state.ReferenceId.DomainId;

                    return ReceiverGetStatusSuccessMemo.Create (domainId, state.Success);

                default:
                    return new ReceiverGetStatusMemo (stateKind);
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


        /// <summary>
        /// Order Int32.MinValue is below the order of every other property, so State is written
        /// first, before the properties of any derived memo.
        /// </summary>
        [JsonProperty (Order = Int32.MinValue)]
        [JsonConverter (typeof (StringEnumConverter))]
        public ReceiverStateKind State
        {
            get;
            private set;
        }
    }


    [JsonObject (MemberSerialization.OptIn)]
    public class ReceiverGetStatusSuccessMemo : ReceiverGetStatusMemo
    {
        /// <summary>
        /// The constructors are protected, so code outside the class hierarchy creates success
        /// memos through this factory.
        /// </summary>
        public static ReceiverGetStatusSuccessMemo Create(DomainId domain, IPlausibilitySuccess success)
        {
            return new ReceiverGetStatusSuccessMemo (domain, success);
        }


        [JsonConstructor]
        protected ReceiverGetStatusSuccessMemo()
        {
        }

        /// <summary>
        /// Sets the state to Success and copies the notification code, warnings, infos,
        /// credentials, completion access, completion URL and tax receipt counts. Every optional
        /// part left null is omitted from the JSON.
        /// </summary>
        protected ReceiverGetStatusSuccessMemo(DomainId domain, IPlausibilitySuccess success)
            : base (ReceiverStateKind.Success)
        {
            var notifications     = success.Notifications;
            // Code is nullable here, and reading Value throws InvalidOperationException when the
            // success notifications have no code.
            this.Code             = notifications.Code.Value;


            var warnings = notifications.Warning;
            // The same rule as in the response memo applies: empty lists leave the arrays null, so
            // they do not appear in the JSON.
            if (warnings.Any ())
            {
                this.Warnings = warnings.Select (notification => new NotificationMemo (notification)).ToArray ();
            }

            var infos = notifications.Info;
            if (infos.Any ())
            {
                this.Infos = infos.Select (notification => new NotificationMemo (notification)).ToArray ();
            }

            if (success.Credentials != null)
            {
                this.Credentials = new CredentialsMemo (success.Credentials);
            }

            var completion = success.Completion;
            if (completion != null)
            {
                this.Completion = new CompletionMemo (completion);
            }

            // Null from GetCompletionUrl leaves CompletionUrl out of the JSON because of
            // NullValueHandling.Ignore.
            this.CompletionUrl = success.GetCompletionUrl ();

            var processFinished = success.ProcessFinished;
            if (processFinished != null)
            {
                this.ProcessFinished = new TaxQuittanceMemo (processFinished);
            }
        }


        [JsonProperty]
        [JsonConverter (typeof (StringEnumConverter))]
        public SuccessCode Code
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


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public CredentialsMemo Credentials
        {
            get;
            private set;
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public CompletionMemo Completion
        {
            get;
            private set;
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string CompletionUrl
        {
            get;
            private set;
        }


        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public TaxQuittanceMemo ProcessFinished
        {
            get;
            private set;
        }
    }


    [JsonObject (MemberSerialization.OptIn)]
    public class CompletionMemo
    {
        [JsonConstructor]
        public CompletionMemo()
        {
        }

        /// <summary>
        /// Copies the access URL and expiry date. The caller passes an instance only when it is
        /// non-null.
        /// </summary>
        public CompletionMemo(AccessInfo completion)
        {
            this.Url        = completion.Url;
            this.ExpiryDate = completion.ExpiryDate;
        }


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
    }


    [JsonObject (MemberSerialization.OptIn)]
    public class CredentialsMemo
    {
        [JsonConstructor]
        public CredentialsMemo()
        {
        }

        /// <summary>
        /// Copies the key and password as given. The caller wraps credentials only when they are
        /// present.
        /// </summary>
        public CredentialsMemo(Credentials credentials)
        {
            this.Key            = credentials.Key;
            this.Password       = credentials.Password;
        }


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
    }


    [JsonObject (MemberSerialization.OptIn)]
    public class TaxQuittanceMemo
    {
        [JsonConstructor]
        public TaxQuittanceMemo()
        {
        }

        /// <summary>
        /// Copies the two tag counts from the tax receipt, and both are always written to the JSON.
        /// </summary>
        public TaxQuittanceMemo(ITaxQuittance quittance)
        {
            this.NumberOfTaxAnnuityTags   = quittance.NumberOfTaxAnnuityTags;
            this.NumberOfTaxSalaryTags    = quittance.NumberOfTaxSalaryTags;
        }


        [JsonProperty]
        public int NumberOfTaxAnnuityTags
        {
            get;
            private set;
        }


        [JsonProperty]
        public int NumberOfTaxSalaryTags
        {
            get;
            private set;
        }
    }
}
