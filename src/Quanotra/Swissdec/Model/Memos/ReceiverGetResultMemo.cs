/*
 * Turns a stored GetResult response into the memo kept for a receiver: its status, its
 * state-specific data, and its warnings and infos. The base constructor processes the bundles
 * first, and this constructor then reads the salary result from the response bundle.
 */
using System;
using System.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ReceiverGetResultMemo : GetResultResponseMemo
	{


        [JsonConstructor]
        public ReceiverGetResultMemo()
		{
            
		}


		public ReceiverGetResultMemo(IStoreBundle dataBundle, IResponseBundle responseBundle) : base(dataBundle, responseBundle)
		{
            // The response is expected to be a GetResultResponse, and its salary result drives
            // every field set below.
            var response = responseBundle.Response as GetResultResponse;
            var salaryResult = response.SalaryResult.Value;

            var warnings = salaryResult.Warning;
            // Empty warning or info sequences leave Warnings or Infos null instead of empty
            // arrays.
            if (warnings.Any())
            {
                this.Warnings = warnings.Select(notification => new NotificationMemo(notification)).ToArray();
            }

            var infos = salaryResult.Info;
            if (infos.Any())
            {
                this.Infos = infos.Select(notification => new NotificationMemo(notification)).ToArray();
            }

            this.Status = salaryResult.ReceiverStateKind;
            // The runtime type of Data depends on both the state and the domain, and Data may be
            // null.
            this.Data = ReceiverGetResultDataMemo.Create(salaryResult);
		}


        /// <summary>
        /// Order Int32.MinValue places Status ahead of properties with default order, and the enum
        /// is written by name.
        /// </summary>
        [JsonProperty(Order = Int32.MinValue)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ReceiverStateKind Status { get; private set; }


        [JsonProperty]
        public ReceiverGetResultDataMemo Data { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Warnings { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Infos { get; private set; }


    }

}
