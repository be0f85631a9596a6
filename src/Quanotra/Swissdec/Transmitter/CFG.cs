namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Names accepted on the command line. Each of the first eleven members holds the number of the
    /// Configuration of the same meaning, so a cast reaches it; DebugPatch and ReleaseTest have no
    /// such configuration and hold numbers outside Configuration (ToConfiguration refuses them).
    /// The later names are aliases; Rel and Prod both equal Release.
    /// </summary>
    internal enum CFG
    {
        Mock                = (int)Configuration.ElmMock,
        Eiv                 = (int)Configuration.Eiv,
        EivPlain            = (int)Configuration.EivPlain,
        Debug               = (int)Configuration.Debug,
        DebugNext           = (int)Configuration.DebugNext,
        DebugPatch          = -1,
        ShowCase            = (int)Configuration.ShowCase,
        ReleaseTest         = -2,
        Release             = (int)Configuration.Release,
        DistributorStable   = (int)Configuration.Stable,
        DistributorNext     = (int)Configuration.Next,

        RefappsStable       = Debug,
        RefappsNext         = DebugNext,
        RefappsPatch        = DebugPatch,
        RefappsDemo         = ShowCase,
        RefappsProd         = ReleaseTest,
        DistributorProd     = Release,

        E                   = Eiv,
        EP                  = EivPlain,
        RaStable            = Debug,
        RaNext              = DebugNext,
        RaPatch             = DebugPatch,
        RaDemo              = ShowCase,
        RaProd              = ReleaseTest,
        Stable              = DistributorStable,
        Next                = DistributorNext,
        Prod                = Release,
        Demo                = ShowCase,
        Dbg                 = Debug,
        Rel                 = Release,
    }

    internal static class CFGExtensions
    {
        /// <summary>
        /// The Configuration of the same meaning; throws ArgumentOutOfRangeException for a name
        /// that has none.
        /// </summary>
        public static Configuration ToConfiguration(this CFG self)
        {
            var configuration = (Configuration)(int)self;

            if (!System.Enum.IsDefined(typeof(Configuration), configuration))
            {
                throw new System.ArgumentOutOfRangeException(nameof(self), self, $"No configuration for {self}");
            }

            return configuration;
        }
    }
}
