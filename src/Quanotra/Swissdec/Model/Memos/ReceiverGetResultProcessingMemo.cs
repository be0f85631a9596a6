/*
 * Data memo for a receiver that is still processing; it carries the time at which the result is
 * expected to be available.
 */
using System;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ReceiverGetResultProcessingMemo : ReceiverGetResultDataMemo
	{


        /// <summary>
        /// Hides the base Create. Without an expected availability it returns null, so that
        /// processing state yields no Data at all; only a non-null value reaches the constructor.
        /// </summary>
        public static new ReceiverGetResultDataMemo Create(IResultProcessing processing)
        {
            var expectedAvailability = processing.ExpectedAvailability;
            if(expectedAvailability != null)
            {
                return new ReceiverGetResultProcessingMemo((System.DateTime)expectedAvailability);
            }
            else
            {
                return null;
            }
        }


		[JsonConstructor]
		public ReceiverGetResultProcessingMemo()
		{
			
		}
		
		
		public ReceiverGetResultProcessingMemo(DateTime expectedAvailability)
		{
            this.ExpectedAvailability = expectedAvailability;
		}


        [JsonProperty]
        public DateTime ExpectedAvailability { get; private set; }


    }

}
