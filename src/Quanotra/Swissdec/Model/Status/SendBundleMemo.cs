/*
 * Records one send exchange for status output: the request memo is always built, and the response
 * memo only once the bundle holds a response. The interface lets callers read user agent,
 * declaration id and job key the same way from asynchronous and sync send memos.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	public interface ISendBundleMemo
	{
		UserAgent	UserAgent { get; }
		string		DeclarationId { get; }
		string		JobKey { get; }
	}

	[JsonObject (MemberSerialization.OptOut)]
	public class SendBundleMemo : ISendBundleMemo
	{
		public SendBundleMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			this.Request = new SendRequestMemo (dataBundle, bundle);

			// A bundle that has no response yet leaves Response null, which keeps it out of the
			// JSON and makes the three getters below return null.
			var response = bundle as IResponseBundle;
			if (response != null)
			{
				this.Response = new SendResponseMemo (dataBundle, response);
			}
		}

		[JsonProperty]
		public SendRequestMemo Request { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public SendResponseMemo Response { get; private set; }

		[JsonIgnore]
		public UserAgent UserAgent
		{
			get
			{
				return this.Response == null ? null : this.Response.UserAgent;
			}
		}

		/// <summary>
		/// DeclarationId and JobKey are not marked JsonIgnore, so they are written next to Response
		/// as well. They have no setter and are skipped when the JSON is read back.
		/// </summary>
		public string DeclarationId
		{
			get
			{
				return this.Response == null ? null : this.Response.DeclarationId;
			}
		}

		public string JobKey
		{
			get
			{
				return this.Response == null ? null : this.Response.JobKey;
			}
		}

		[JsonConstructor]
		private SendBundleMemo()
		{
		}
	}
}
