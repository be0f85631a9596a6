/*
 * Builds a JSON snapshot of a receiver's identity and picks the subclass from the runtime
 * interface of the receiver instance. Create sends institution instances to
 * InstitutionIdentityMemo.Create, which narrows the choice further, gives tax instances a
 * TaxIdentityMemo that also carries the addressee context, and gives every other instance the base
 * memo. Each derived constructor chains to its base constructor first, so Domain, Id and Comment
 * are filled before the subclass adds its own fields. With opt-in serialization only members
 * marked JsonProperty reach the JSON. The parameterless constructors let Newtonsoft rebuild each
 * subclass when reading.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Quanotra.Swissdec.Data;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System.Linq;

    [JsonObject(MemberSerialization.OptIn)]
    public class ReceiverIdentityMemo
    {
        /// <summary>
        /// The first matching check wins, so an instance that implements both IInstitutionInstance
        /// and ITaxInstance takes the institution path and loses the context. Only the tax branch
        /// uses the context, and it may be null, as when ReceiverMemo found no job state.
        /// </summary>
        public static ReceiverIdentityMemo Create(IReceiverInstance instance, AddresseeContext context)
        {
            if (instance is IInstitutionInstance) return InstitutionIdentityMemo.Create(instance as IInstitutionInstance);
            if (instance is ITaxInstance) return new TaxIdentityMemo(instance as ITaxInstance, context);
            return new ReceiverIdentityMemo(instance);
        }

        /// <summary>
        /// JsonIgnore keeps Id out of the JSON, so a deserialized memo always has a null Id. Only
        /// the instance constructor sets it.
        /// </summary>
        [JsonIgnore]
        public string Id
        {
            get;
            private set;
        }

        [JsonProperty]
        public string Domain
        {
            get;
            private set;
        }

        [JsonProperty]
        public NotificationMemo[] Comment
        {
            get;
            private set;
        }

        /// <summary>
        /// Newtonsoft uses this constructor when reading, then fills the JsonProperty members
        /// through their private setters.
        /// </summary>
        [JsonConstructor]
        private ReceiverIdentityMemo()
        {
        }

        /// <summary>
        /// Id comes from ReferenceId.DisplayName and Domain from DomainId.ShortName. Every subclass
        /// reaches this through its base chain.
        /// </summary>
        private ReceiverIdentityMemo(IReceiverInstance instance)
        {
            this.Id
                = instance.ReferenceId.DisplayName;
            this.Domain
                = instance.DomainId.ShortName;
            // Comments are taken only for instances at ELM 4 or later. An empty list leaves
            // Comment null, so the JSON holds null rather than an empty array.
            if (instance.Version >= ElmVersion.V4)
            {
                if (instance.Comment.Any())
                {
                    this.Comment = instance.Comment
                        .Select(notification => new NotificationMemo(notification))
                        .ToArray();
                }
            }
        }

        #region InstitutionIdentityMemo Class

        [JsonObject(MemberSerialization.OptIn)]
        public class InstitutionIdentityMemo : ReceiverIdentityMemo
        {
            /// <summary>
            /// The order matters. BvgLppIdentityMemo passes its instance to the
            /// CommonInsuranceIdentityMemo constructor, so every IBvgLppInstance is also an
            /// ICommonInsuranceInstance. If the common insurance check came first, the BVG/LPP
            /// branch could never be reached. Any institution type not listed falls through to the
            /// plain InstitutionIdentityMemo.
            /// </summary>
            public static InstitutionIdentityMemo Create(IInstitutionInstance instance)
            {
                if (instance is IAhvAvsInstance) return new AhvAvsIdentityMemo(instance as IAhvAvsInstance);
                if (instance is IFakCafInstance) return new FakCafIdentityMemo(instance as IFakCafInstance);
                if (instance is ISuvaInstance) return new SuvaIdentityMemo(instance as ISuvaInstance);
                if (instance is IBvgLppInstance) return new BvgLppIdentityMemo(instance as IBvgLppInstance);
                if (instance is ICommonInsuranceInstance) return new CommonInsuranceIdentityMemo(instance as ICommonInsuranceInstance);
                if (instance is ITaxAtSourceInstance) return new TaxAtSourceIdentityMemo(instance as ITaxAtSourceInstance);

                return new InstitutionIdentityMemo(instance);
            }

            [JsonConstructor]
            public InstitutionIdentityMemo()
            {
            }

            /// <summary>
            /// InstitutionId uses ReferenceId.InstanceName, while the inherited Id uses DisplayName
            /// of the same reference.
            /// </summary>
            public InstitutionIdentityMemo(IInstitutionInstance instance)
                : base(instance)
            {
                this.InstitutionId
                    = instance.ReferenceId.InstanceName;
            }

            [JsonProperty]
            public string InstitutionId
            {
                get;
                private set;
            }

            #region AhvAvsIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class AhvAvsIdentityMemo : InstitutionIdentityMemo
            {
                [JsonConstructor]
                public AhvAvsIdentityMemo()
                {
                }

                /// <summary>
                /// Copies the three AkCc numbers as they are, after the base chain has set Domain,
                /// Id, Comment and InstitutionId.
                /// </summary>
                public AhvAvsIdentityMemo(IAhvAvsInstance instance)
                    : base(instance)
                {
                    this.BranchNumber
                        = instance.AkCcBranchNumber;
                    this.CustomerNumber
                        = instance.AkCcCustomerNumber;
                    this.SubNumber
                        = instance.AkCcSubNumber;
                }

                [JsonProperty]
                public string BranchNumber
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string CustomerNumber
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string SubNumber
                {
                    get;
                    private set;
                }
            }

            #endregion

            #region FakCafIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class FakCafIdentityMemo : InstitutionIdentityMemo
            {
                [JsonConstructor]
                public FakCafIdentityMemo()
                {
                }

                /// <summary>
                /// Has the same shape as the AhvAvs memo, with the values taken from the FakCaf
                /// fields of the instance.
                /// </summary>
                public FakCafIdentityMemo(IFakCafInstance instance)
                    : base(instance)
                {
                    this.BranchNumber
                        = instance.FakCafBranchNumber;
                    this.CustomerNumber
                        = instance.FakCafCustomerNumber;
                    this.SubNumber
                        = instance.FakCafSubNumber;
                }

                [JsonProperty]
                public string BranchNumber
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string CustomerNumber
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string SubNumber
                {
                    get;
                    private set;
                }
            }

            #endregion

            #region SuvaIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class SuvaIdentityMemo : InstitutionIdentityMemo
            {
                [JsonConstructor]
                public SuvaIdentityMemo()
                {
                }

                /// <summary>
                /// Suva carries only a customer number and a sub number. Unlike the AhvAvs and
                /// FakCaf memos, it has no branch number.
                /// </summary>
                public SuvaIdentityMemo(ISuvaInstance instance)
                    : base(instance)
                {
                    this.CustomerNumber
                        = instance.SuvaCustomerNumber;
                    this.SubNumber
                        = instance.SuvaSubNumber;
                }

                [JsonProperty]
                public string CustomerNumber
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string SubNumber
                {
                    get;
                    private set;
                }
            }

            #endregion

            #region CommonInsuranceIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class CommonInsuranceIdentityMemo : InstitutionIdentityMemo
            {
                [JsonConstructor]
                public CommonInsuranceIdentityMemo()
                {
                }

                /// <summary>
                /// Copies four strings from the instance. BvgLppIdentityMemo reuses this
                /// constructor for its shared fields.
                /// </summary>
                public CommonInsuranceIdentityMemo(ICommonInsuranceInstance instance)
                    : base(instance)
                {
                    this.InsuranceId
                        = instance.InsuranceId;
                    this.InsuranceCompanyName
                        = instance.InsuranceCompanyName;
                    this.CustomerIdentity
                        = instance.CustomerIdentity;
                    this.ContractIdentity
                        = instance.ContractIdentity;
                }

                [JsonProperty]
                public string InsuranceId
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string InsuranceCompanyName
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string CustomerIdentity
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string ContractIdentity
                {
                    get;
                    private set;
                }
            }

            #endregion

            #region BvgLppIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class BvgLppIdentityMemo : CommonInsuranceIdentityMemo
            {
                [JsonConstructor]
                public BvgLppIdentityMemo()
                {
                }

                /// <summary>
                /// Runs after CommonInsuranceIdentityMemo has copied the four insurance strings,
                /// then adds the BVG/LPP date and payroll unit.
                /// </summary>
                public BvgLppIdentityMemo(IBvgLppInstance instance)
                    : base(instance)
                {
                    this.GeneralValidAsOf
                        = instance.GeneralValidAsOf;
                    this.PayrollUnit
                        = instance.PayrollUnit;
                }

                /// <summary>
                /// The date is written through Json.DateConverter, not the default DateTime format.
                /// Unlike most memo properties, these two setters are public.
                /// </summary>
                [JsonProperty]
                [JsonConverter(typeof(Json.DateConverter))]
                public System.DateTime GeneralValidAsOf
                {
                    get;
                    set;
                }

                [JsonProperty]
                public string PayrollUnit
                {
                    get;
                    set;
                }
            }

            #endregion

            #region TaxAtSourceIdentityMemo Class

            [JsonObject(MemberSerialization.OptIn)]
            public class TaxAtSourceIdentityMemo : InstitutionIdentityMemo
            {
                [JsonConstructor]
                public TaxAtSourceIdentityMemo()
                {
                }

                /// <summary>
                /// Takes CantonId directly, whereas TaxIdentityMemo reads CantonId.Value.
                /// </summary>
                public TaxAtSourceIdentityMemo(ITaxAtSourceInstance instance)
                    : base(instance)
                {
                    this.Canton
                        = instance.CantonId;
                    this.CustomerIdentity
                        = instance.CustomerIdentity;
                    this.PayrollUnit
                        = instance.PayrollUnit;
                }

                /// <summary>
                /// StringEnumConverter writes the enum member name rather than its number, and
                /// reads the name back.
                /// </summary>
                [JsonProperty]
                [JsonConverter(typeof(StringEnumConverter))]
                public Canton Canton
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string CustomerIdentity
                {
                    get;
                    private set;
                }

                [JsonProperty]
                public string PayrollUnit
                {
                    get;
                    private set;
                }
            }

            #endregion
        }

        #endregion

        #region TaxIdentityMemo Class

        [JsonObject(MemberSerialization.OptIn)]
        public class TaxIdentityMemo : ReceiverIdentityMemo
        {
            [JsonConstructor]
            public TaxIdentityMemo()
            {
            }

            /// <summary>
            /// InstitutionName uses the null-conditional operator, so a null context leaves it null
            /// rather than throwing.
            /// </summary>
            public TaxIdentityMemo(ITaxInstance instance, AddresseeContext context)
                : base(instance)
            {
                this.Canton
                    = instance.CantonId.Value;
                this.InstitutionName
                    = context?.InstitutionName;
            }

            [JsonProperty]
            [JsonConverter(typeof(StringEnumConverter))]
            public Canton Canton
            {
                get;
                private set;
            }

            [JsonProperty]
            public string InstitutionName
            {
                get;
                private set;
            }
        }

        #endregion
    }
}
