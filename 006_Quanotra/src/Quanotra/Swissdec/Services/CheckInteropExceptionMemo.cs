namespace Quanotra.Swissdec.Services
{
    using System;
    using System.Linq;
    using Alririo;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropExceptionMemo
    {
        /// <summary>
        /// The formatted messages are computed into a local only and never stored, so this memo
        /// serializes with no members.
        /// </summary>
        public CheckInteropExceptionMemo(Exception exception)
        {
            var inners = exception
                .FlattenEx()
                .Select(inner => inner.FormatMessage());
        }

        [JsonConstructor]
        private CheckInteropExceptionMemo() { }
    }
}
