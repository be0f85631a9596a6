/*
 * Base type for the Data part of a receiver result, with a factory that picks the concrete memo
 * from the receiver state.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ReceiverGetResultDataMemo
	{


        public static ReceiverGetResultDataMemo Create(IReceiverSalaryResult salaryResult)
        {
            // Success is dispatched again by domain, while Processing and Error each read their
            // own part of the result. Any other state gives null, and the Success and Processing
            // factories can also return null, so callers must accept a null Data.
            switch (salaryResult.ReceiverStateKind)
            {
                case ReceiverStateKind.Success:
                    {
                        return ReceiverGetResultSuccessMemo.Create(salaryResult.InstanceId.DomainId, salaryResult.Success);
                    }
                case ReceiverStateKind.Processing:
                    {
                        return ReceiverGetResultProcessingMemo.Create(salaryResult.Processing);
                    }
                case ReceiverStateKind.Error:
                    {
                        return new ReceiverGetResultErrorMemo(salaryResult.Error);
                    }
                default:
                    return null;
            }
        }


        [JsonConstructor]
        public ReceiverGetResultDataMemo()
        {

        }


    }

}
