// Stand-in for the Swissdec distributor (not Swissdec software): the ELM namespaces.

using System.Xml.Linq;

namespace Stubs.Distributor
{
  /// <summary>
  /// The namespaces of one ELM version (public Swissdec standard): service types (the message
  /// roots), container (their children), declaration, and the namespace of the common
  /// building blocks (user agent fields, credentials, notifications, fault state), which is
  /// the container's in ELM 4.0 and Common in ELM 5.0.
  /// </summary>
  internal sealed class ElmNamespaces
  {
    public static readonly ElmNamespaces V4 = new ElmNamespaces("4.0", "http://www.swissdec.ch/schema/sd/20130514/", null,
      new[] { "AHV-AVS", "UVG-LAA", "UVGZ-LAAC", "KTG-AMC", "BVG-LPP", "FAK-CAF", "Tax", "Statistic", "TaxAtSource" });

    public static readonly ElmNamespaces V5 = new ElmNamespaces("5.0", "http://www.swissdec.ch/schema/sd/20200220/", "http://www.swissdec.ch/schema/common/20200220/Common",
      new[] { "AHV-AVS", "FAK-CAF", "UVG-LAA", "UVGZ-LAAC", "KTG-AMC", "BVG-LPP", "Tax", "TaxAtSource", "TaxCrossborder", "Statistic" });

    /// <summary>
    /// The version whose service-types namespace a message root is in, else null.
    /// </summary>
    public static ElmNamespaces FromServiceTypes(XNamespace ns)
    {
      if (ns == V4.Sdst) return V4;
      if (ns == V5.Sdst) return V5;
      return null;
    }

    private ElmNamespaces(string version, string root, string common, string[] jobStateOrder)
    {
      Version = version;
      Sdst = root + "SalaryDeclarationServiceTypes";
      Sdc = root + "SalaryDeclarationContainer";
      Sd = root + "SalaryDeclaration";
      Common = common == null ? Sdc : (XNamespace) common;
      JobStateOrder = jobStateOrder;
    }

    public string Version { get; }

    public XNamespace Sdst { get; }

    public XNamespace Sdc { get; }

    public XNamespace Sd { get; }

    public XNamespace Common { get; }

    /// <summary>
    /// The receiver elements of a job state, in their order.
    /// </summary>
    public string[] JobStateOrder { get; }

    /// <summary>
    /// Prefix declarations for a reply root.
    /// </summary>
    public object[] Declarations()
    {
      return new object[]
      {
        new XAttribute(XNamespace.Xmlns + "sdst", Sdst.NamespaceName),
        new XAttribute(XNamespace.Xmlns + "sdc", Sdc.NamespaceName),
        new XAttribute(XNamespace.Xmlns + "sd", Sd.NamespaceName),
        Common == Sdc ? null : new XAttribute(XNamespace.Xmlns + "c", Common.NamespaceName),
      };
    }
  }
}
