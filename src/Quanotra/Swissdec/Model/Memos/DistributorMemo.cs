/*
 * Records the distributor side of a declaration: the send exchange, the latest status exchange,
 * the identity of the other side, and the manifest fault. The constructor picks the synchronous
 * memo types when the initial request is a DeclareSalarySyncRequest, and the asynchronous ones
 * otherwise. DeclarationId and JobKey are not stored; they read through to Send.
 */
using System.Linq;

using Alririo.Data;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	/// <summary>
	/// Encapsulates the information data of a receiver.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class DistributorMemo
	{
		[JsonConstructor]
		public DistributorMemo() { }

		public DistributorMemo(IStoreCase storeCase, IBundle bundle)
		{
			var initialBundle = bundle.GetInitialBundle();
			// The stored data for the initial bundle is looked up in the store case by its id and
			// passed on to the send memo.
			var dataBundle = storeCase.GetBundle(initialBundle.Id);

			if (initialBundle.Request is DeclareSalarySyncRequest)
			{
				this.Send = new SendSyncBundleMemo(dataBundle, initialBundle);
				// Synchronous path: Status is built from the latest sync status response bundle,
				// and Identity comes from that status memo's user agent. Without such a bundle,
				// both Status and Identity stay null.
				var receiverStatusBundle = bundle.GetLatestSyncStatusResponseBundle();

				if (receiverStatusBundle != null)
				{
					this.Status = new GetStatusSyncBundleMemo (dataBundle, receiverStatusBundle);
					this.Identity = new UserAgentMemo(this.Status.UserAgent);
				}
			}
			else
			{
				this.Send = new SendBundleMemo(dataBundle, initialBundle);

				// Asynchronous path: Identity is taken from the send memo's user agent, but only
				// when the initial bundle is itself a response bundle.
				if (initialBundle is IResponseBundle)
				{
					this.Identity = new UserAgentMemo(this.Send.UserAgent);
				}

				var statusBundle = bundle.GetLatestStatusBundle();

				if (statusBundle != null)
				{
					// Status needs both a latest status bundle and stored data for it. If either
					// is missing, Status stays null.
					var statusDataBundle = storeCase.GetBundle(statusBundle.Id);

					if (statusDataBundle != null)
					{
						this.Status = new GetStatusBundleMemo(statusDataBundle, statusBundle);
					}
				}
			}

			// The manifest fault is copied on both paths.
			this.Fault = bundle.ManifestData.Fault;
		}

		[JsonProperty(PropertyName = "Identity")]
		public UserAgentMemo Identity
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Send")]
		public ISendBundleMemo Send
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Status")]
		public IGetStatusBundleMemo Status
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Fault")]
		public ExceptionMemo Fault
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the declaration identifier, i.e. the i.d. from the return
		/// message.
		/// </summary>
		/// <value>The declaration identifier.</value>
		[JsonProperty(PropertyName = "DeclarationId")]
		public string DeclarationId
		{
			get
			{
				// This getter has no setter but carries JsonProperty, so Json.NET writes it from
				// whatever memo Send holds.
				return this.Send.DeclarationId;
			}
		}

		/// <summary>
		/// Gets the unique identifier for the communication process between
		/// distributor and receiver.
		/// </summary>
		/// <value>The job key.</value>
		public string JobKey
		{
			// Without a JsonProperty attribute, JobKey is not written to the JSON; it is only
			// reachable through Send.
			get
			{
				return this.Send.JobKey;
			}
		}
	}
}
