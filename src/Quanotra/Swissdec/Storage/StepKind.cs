/*
 * Lists four step kinds with fixed values 0 to 3, each carrying two RTag strings, one prefixed
 * "..2" and one prefixed "2..".
 */
using Alririo.ComponentModel;

namespace Quanotra.Swissdec.Storage
{
    public enum StepKind
    {
        [RTag("..2:eiv")]
        [RTag("2..:e")]
        Export = 0,
        [RTag("..2:upload")]
        [RTag("2..:d")]
        Send = 1,
        [RTag("..2:upload_status")]
        [RTag("2..:s")]
        GetStatus = 2,
        [RTag("..2:download")]
        [RTag("2..:t")]
        GetResult = 3,
    }
}
