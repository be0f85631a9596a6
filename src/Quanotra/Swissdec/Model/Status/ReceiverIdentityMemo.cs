/*
 * Builds the identity part of a receiver's status memo, which is written out as JSON. The static
 * Create tests the receiver instance against the known instance interfaces and returns the most
 * specific private subclass. That subclass first fills the shared fields through the base
 * constructor and then adds its own numbers. Outside code only ever sees the ReceiverIdentityMemo
 * type. Json.NET writes the properties of the actual runtime subclass, so each kind of receiver
 * produces its own JSON shape.
 */
using System;
using System.Linq;

using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class ReceiverIdentityMemo
	{
		/// <summary>
		/// The institution test runs before the tax test, and anything that matches neither gets a
		/// plain base memo with only Id, Domain and Comment. The context is only used for tax
		/// receivers and may be null.
		/// </summary>
		public static ReceiverIdentityMemo Create(IReceiverInstance instance, AddresseeContext context)
		{
			var institutionInstance = instance as IInstitutionInstance;
			if (institutionInstance != null)
			{
				return InstitutionIdentityMemo.Create (institutionInstance);
			}
			var taxInstance = instance as ITaxInstance;
			if (taxInstance != null)
			{
				return new TaxIdentityMemo (taxInstance, context);
			}
			return new ReceiverIdentityMemo (instance);
		}

		[JsonConstructor]
		private ReceiverIdentityMemo()
		{
		}

		/// <summary>
		/// Every subclass constructor chains here, so Id, Domain and Comment are always filled from
		/// the receiver instance before the subclass-specific fields.
		/// </summary>
		private ReceiverIdentityMemo(IReceiverInstance instance)
		{
			this.Id = instance.ReferenceId.DisplayName;
			this.Domain = instance.DomainId.ShortName;

			// Comments are copied only for ELM version 4 or later and only when there is at least
			// one notification. Otherwise Comment stays null and the Ignore setting below leaves
			// it out of the JSON.
			if (instance.Version >= ElmVersion.V4 && instance.Comment.Any())
			{
				this.Comment = instance.Comment
					.Select (notification => new NotificationMemo (notification))
					.ToArray();
			}
		}

		/// <summary>
		/// Id lives in memory only: it is never written to JSON, so a memo read back from JSON has
		/// a null Id.
		/// </summary>
		[JsonIgnore]
		public string Id { get; private set; }

		[JsonProperty]
		public string Domain { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public NotificationMemo[] Comment { get; private set; }

		[JsonObject (MemberSerialization.OptOut)]
		private class InstitutionIdentityMemo : ReceiverIdentityMemo
		{
			/// <summary>
			/// The tests run from specific to general and the first match wins. BvgLppIdentityMemo
			/// passes its instance to the common-insurance base constructor, so every
			/// IBvgLppInstance is also an ICommonInsuranceInstance. Moving the BVG test below the
			/// common-insurance test would therefore drop GeneralValidAsOf and PayrollUnit.
			/// </summary>
			public static InstitutionIdentityMemo Create(IInstitutionInstance instance)
			{
				var ahvAvsInstance = instance as IAhvAvsInstance;
				if (ahvAvsInstance != null)
				{
					return new AhvAvsIdentityMemo (ahvAvsInstance);
				}
				var fakCafInstance = instance as IFakCafInstance;
				if (fakCafInstance != null)
				{
					return new FakCafIdentityMemo (fakCafInstance);
				}
				var suvaInstance = instance as ISuvaInstance;
				if (suvaInstance != null)
				{
					return new SuvaIdentityMemo (suvaInstance);
				}
				var bvgLppInstance = instance as IBvgLppInstance;
				if (bvgLppInstance != null)
				{
					return new BvgLppIdentityMemo (bvgLppInstance);
				}
				var commonInsuranceInstance = instance as ICommonInsuranceInstance;
				if (commonInsuranceInstance != null)
				{
					return new CommonInsuranceIdentityMemo (commonInsuranceInstance);
				}
				var taxAtSourceInstance = instance as ITaxAtSourceInstance;
				if (taxAtSourceInstance != null)
				{
					return new TaxAtSourceIdentityMemo (taxAtSourceInstance);
				}
				return new InstitutionIdentityMemo (instance);
			}

			[JsonConstructor]
			public InstitutionIdentityMemo()
			{
			}

			public InstitutionIdentityMemo(IInstitutionInstance instance)
				: base (instance)
			{
				// InstitutionId is taken from the reference id's InstanceName, while the base Id
				// uses its DisplayName, so the two can differ.
				this.InstitutionId = instance.ReferenceId.InstanceName;
			}

			[JsonProperty]
			public string InstitutionId { get; private set; }

			[JsonObject (MemberSerialization.OptOut)]
			private class AhvAvsIdentityMemo : InstitutionIdentityMemo
			{
				[JsonConstructor]
				public AhvAvsIdentityMemo()
				{
				}

				public AhvAvsIdentityMemo(IAhvAvsInstance instance)
					: base (instance)
				{
					this.BranchNumber = instance.AkCcBranchNumber;
					this.CustomerNumber = instance.AkCcCustomerNumber;
					this.SubNumber = instance.AkCcSubNumber;
				}

				[JsonProperty]
				public string BranchNumber { get; private set; }

				[JsonProperty]
				public string CustomerNumber { get; private set; }

				/// <summary>
				/// SubNumber is optional and is left out of the JSON when null. BranchNumber and
				/// CustomerNumber are written even when null.
				/// </summary>
				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string SubNumber { get; private set; }
			}

			[JsonObject (MemberSerialization.OptOut)]
			private class FakCafIdentityMemo : InstitutionIdentityMemo
			{
				[JsonConstructor]
				public FakCafIdentityMemo()
				{
				}

				public FakCafIdentityMemo(IFakCafInstance instance)
					: base (instance)
				{
					this.BranchNumber = instance.FakCafBranchNumber;
					this.CustomerNumber = instance.FakCafCustomerNumber;
					this.SubNumber = instance.FakCafSubNumber;
				}

				[JsonProperty]
				public string BranchNumber { get; private set; }

				[JsonProperty]
				public string CustomerNumber { get; private set; }

				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string SubNumber { get; private set; }
			}

			[JsonObject (MemberSerialization.OptOut)]
			private class SuvaIdentityMemo : InstitutionIdentityMemo
			{
				[JsonConstructor]
				public SuvaIdentityMemo()
				{
				}

				public SuvaIdentityMemo(ISuvaInstance instance)
					: base (instance)
				{
					this.CustomerNumber = instance.SuvaCustomerNumber;
					this.SubNumber = instance.SuvaSubNumber;
				}

				[JsonProperty]
				public string CustomerNumber { get; private set; }

				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string SubNumber { get; private set; }
			}

			[JsonObject (MemberSerialization.OptOut)]
			private class CommonInsuranceIdentityMemo : InstitutionIdentityMemo
			{
				[JsonConstructor]
				public CommonInsuranceIdentityMemo()
				{
				}

				public CommonInsuranceIdentityMemo(ICommonInsuranceInstance instance)
					: base (instance)
				{
					this.InsuranceId = instance.InsuranceId;
					this.InsuranceCompanyName = instance.InsuranceCompanyName;
					this.CustomerIdentity = instance.CustomerIdentity;
					this.ContractIdentity = instance.ContractIdentity;
				}

				[JsonProperty]
				public string InsuranceId { get; private set; }

				[JsonProperty]
				public string InsuranceCompanyName { get; private set; }

				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string CustomerIdentity { get; private set; }

				[JsonProperty]
				public string ContractIdentity { get; private set; }
			}

			[JsonObject (MemberSerialization.OptOut)]
			private class BvgLppIdentityMemo : CommonInsuranceIdentityMemo
			{
				[JsonConstructor]
				public BvgLppIdentityMemo()
				{
				}

				/// <summary>
				/// The insurance fields come from the common-insurance base constructor; this
				/// constructor only adds the BVG-specific date and payroll unit.
				/// </summary>
				public BvgLppIdentityMemo(IBvgLppInstance instance)
					: base (instance)
				{
					this.GeneralValidAsOf = instance.GeneralValidAsOf;
					this.PayrollUnit = instance.PayrollUnit;
				}

				/// <summary>
				/// DateConverter controls how the validity date is written, in place of Json.NET's
				/// default date-time format.
				/// </summary>
				[JsonProperty]
				[JsonConverter (typeof (Json.DateConverter))]
				public DateTime GeneralValidAsOf { get; set; }

				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string PayrollUnit { get; set; }
			}

			[JsonObject (MemberSerialization.OptOut)]
			private class TaxAtSourceIdentityMemo : InstitutionIdentityMemo
			{
				[JsonConstructor]
				public TaxAtSourceIdentityMemo()
				{
				}

				public TaxAtSourceIdentityMemo(ITaxAtSourceInstance instance)
					: base (instance)
				{
					this.Canton = instance.CantonId;
					this.CustomerIdentity = instance.CustomerIdentity;
					this.PayrollUnit = instance.PayrollUnit;
				}

				/// <summary>
				/// The canton is written as its enum member name, not as a number.
				/// </summary>
				[JsonProperty]
				[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
				public Canton Canton { get; private set; }

				[JsonProperty]
				public string CustomerIdentity { get; private set; }

				[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
				public string PayrollUnit { get; private set; }
			}
		}

		[JsonObject (MemberSerialization.OptOut)]
		private class TaxIdentityMemo : ReceiverIdentityMemo
		{
			[JsonConstructor]
			public TaxIdentityMemo()
			{
			}

			public TaxIdentityMemo(ITaxInstance instance, AddresseeContext context)
				: base (instance)
			{
				// The canton is read through Value on the tax instance's CantonId.
				this.Canton = instance.CantonId.Value;
				// With no addressee context, InstitutionName is null and is still written as a
				// JSON null, because this property has no Ignore setting.
				this.InstitutionName = context?.InstitutionName;
			}

			[JsonProperty]
			[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
			public Canton Canton { get; private set; }

			[JsonProperty]
			public string InstitutionName { get; private set; }
		}
	}
}
