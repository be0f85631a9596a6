/*
 * Immutable set of inputs for building a case: the owning drawer, where the case lives, the case
 * scheme and the default settings. One public constructor derives the location from the scheme and
 * the drawer's location. The other takes an explicit location and leaves the scheme null. Both end
 * in the private constructor.
 */
namespace Quanotra.Swissdec.Storage
{
    public class CaseBuildInfo
    {
        //-----------------------------------------------------------------------
        // API public

        public CaseBuildInfo(DrawerId drawerId, ICaseScheme caseScheme, CaseSettings defaultSettings)
            : this (drawerId, caseScheme.NewLocation (drawerId.Location), caseScheme, defaultSettings)
        {
        }

        public CaseBuildInfo(DrawerId drawerId, IStoreNodeLocation caseLocation, CaseSettings defaultSettings)
            : this (drawerId, caseLocation, null, defaultSettings)
        {
        }

        public DrawerId DrawerId
        {
            get;
        }

        public IStoreNodeLocation CaseLocation
        {
            get;
        }

        public ICaseScheme CaseScheme
        {
            get;
        }

        public CaseSettings DefaultSettings
        {
            get;
        }

        /// <summary>
        /// Read from DefaultSettings on each access rather than stored separately.
        /// </summary>
        public Configuration? DefaultConfiguration
        {
            get
            {
                return this.DefaultSettings.Configuration;
            }
        }

        /// <summary>
        /// Returns a copy only when it gets a non-null scheme that differs by reference; otherwise
        /// it returns this instance. CaseLocation is carried over as is, not recomputed through the
        /// new scheme.
        /// </summary>
        public CaseBuildInfo With(
            ICaseScheme caseScheme = null)
        {
            if (caseScheme != null && caseScheme != this.CaseScheme)
            {
                return new CaseBuildInfo (
                    this.DrawerId,
                    this.CaseLocation,
                    caseScheme,
                    this.DefaultSettings);
            }

            return this;
        }

        //-----------------------------------------------------------------------
        // Implémentation

        private CaseBuildInfo(DrawerId drawerId, IStoreNodeLocation caseLocation, ICaseScheme caseScheme, CaseSettings defaultSettings)
        {
            this.DrawerId = drawerId;
            this.CaseLocation = caseLocation;
            this.CaseScheme = caseScheme;
            this.DefaultSettings = defaultSettings;
        }
    }
}
