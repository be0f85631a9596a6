/*
 * V4 substitution that carries only the accepted-state id, taken from a response's DeclarationId
 * or set to "EIV" by default and for request contexts.
 */
using System;

namespace Quanotra.Swissdec.Data
{
  public class SubstitutionV4 : Substitution
  {

    public SubstitutionV4() : this("EIV")
    {

    }

    public SubstitutionV4(RequestContext requestContext) : this("EIV")
    {
      // This check runs only after the chained constructor has already built the object.
      if (requestContext.Version < ElmVersion.V4)
      {
        throw new InvalidOperationException("Invalid swissdec version");
      }
    }

    public SubstitutionV4(ResponseContext responseContext) : this(responseContext.DeclarationId)
    {

    }

    public SubstitutionV4(string predecessorDeclarationIdWithAcceptedState)
        : base(predecessorDeclarationIdWithAcceptedState, ElmVersion.V4)
    {

    }

    public SubstitutionV4(System.Xml.Linq.XElement element) : base(element, ElmVersion.V4)
    {

    }

  }

}
