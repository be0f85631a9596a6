/*
 * Reads a Correction element that may contain a Reversal child and an AwaitCorrectionFromCompany
 * child. Each property looks for its child, wraps it with this object's version and returns null
 * when the child is absent. Callers test both properties to learn which parts are present, and
 * each read builds a new wrapper.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class CorrectionResult
        : SwissdecData
    {
        public CorrectionResult(XElement element)
            : base(element)
        {
        }

        public CorrectionResult
        (
            XElement element,
            ElmVersion version
        )
            : base(element, version)
        {
        }


        public ReversalResult Reversal
        {
            get
            {
                var e = this.Element (SdTag.Reversal);
                if (e != null)
                {
                    return new ReversalResult (e, this.Version);
                }
                return null;
            }
        }

        public AwaitCorrectionFromCompany AwaitCorrectionFromCompany
        {
            get
            {
                var e = this.Element (SdTag.AwaitCorrectionFromCompany);
                if (e != null)
                {
                    return new AwaitCorrectionFromCompany (e, this.Version);
                }
                return null;
            }
        }


        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Correction; }
        }
    }
}
