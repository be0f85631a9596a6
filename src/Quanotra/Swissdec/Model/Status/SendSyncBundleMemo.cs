/*
 * Records a sync send exchange, where only the request is kept. Every ISendBundleMemo accessor
 * returns null, because the answer to a sync request is kept as a status response elsewhere.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class SendSyncBundleMemo : ISendBundleMemo
	{
		public SendSyncBundleMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			this.Request = new SendRequestMemo (dataBundle, bundle);
		}

		[JsonProperty]
		public SendRequestMemo Request { get; private set; }

		/// <summary>
		/// This is always null but has no Ignore setting, so the JSON always contains "Response":
		/// null.
		/// </summary>
		[JsonProperty]
		public GetStatusResponseMemo Response { get { return null; } }

		[JsonIgnore]
		public UserAgent UserAgent
		{
			get
			{
				return null;
			}
		}

		public string DeclarationId
		{
			get
			{
				return null;
			}
		}

		public string JobKey
		{
			get
			{
				return null;
			}
		}

		[JsonConstructor]
		private SendSyncBundleMemo()
		{
		}
	}
}
