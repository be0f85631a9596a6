namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Names accepted on the command line and cast straight to Configuration, so the order of the
    /// first eleven members has to match it. The later names are aliases; Rel and Prod both equal
    /// Release.
    /// </summary>
    internal enum CFG
    {
        Mock,
        Eiv,
        EivPlain,
        Debug,
        DebugNext,
        DebugPatch,
        ShowCase,
        ReleaseTest,
        Release,
        DistributorStable,
        DistributorNext,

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
}
