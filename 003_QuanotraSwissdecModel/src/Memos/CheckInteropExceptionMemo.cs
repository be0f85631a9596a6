using System;
using System.Linq;

using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information data of an ping check interop exception
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropExceptionMemo
    {
        public CheckInteropExceptionMemo(Exception exception)
        {
            exception
                .FlattenEx()
                .Select(inner => inner.FormatMessage());
        }

        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CheckInteropExceptionMemo()
        {
        }
    }
}
