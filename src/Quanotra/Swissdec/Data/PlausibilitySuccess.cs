
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilitySuccess</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData" />
  /// <seealso cref="Quanotra.Swissdec.IPlausibilitySuccess" />
  public class PlausibilitySuccess : SwissdecData, IPlausibilitySuccess
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PlausibilitySuccess" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public PlausibilitySuccess(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; Completion, Credentials and Result branch on this version.
    /// </summary>
    public PlausibilitySuccess(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    #region Public properties

    /// <summary>
    /// Gets the addressee context.
    /// </summary>
    /// <value>
    /// The addressee context.
    /// </value>
    public AddresseeContext AddresseeContext
    {
      get
      {
        var element = this.Element(SdcTag.AddresseeContext);
        // Below version 4, completion and credentials are read from this context.
        return element == null ? null : new AddresseeContext(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the notifications.
    /// </summary>
    /// <value>
    /// The notifications.
    /// </value>
    public SuccessNotifications Notifications
    {
      get
      {
        var element = this.Element(SdcTag.ResponseState);
        return element == null ? null : new SuccessNotifications(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the completion.
    /// </summary>
    /// <value>
    /// The completion.
    /// </value>
    public AccessInfo Completion
    {
      get
      {
        // Below version 4, completion lives in the addressee context; from version 4 on, only in
        // the completion-and-result block, so a bare result gives null.
        if (this.Version < ElmVersion.V4)
          return this.AddresseeContext == null ? null : this.AddresseeContext.Completion;
        else
          return this.CompletionAndResult == null ? null : this.CompletionAndResult.Completion;
      }
    }

    /// <summary>
    /// Gets the credentials.
    /// </summary>
    /// <value>
    /// The credentials.
    /// </value>
    public Credentials Credentials
    {
      get
      {
        // From version 4 on, the combined block is preferred and a bare result is the fallback;
        // the cast to Result gives both sides of ?? one type.
        if (this.Version < ElmVersion.V4)
          return this.AddresseeContext == null ? null : this.AddresseeContext.Credentials;
        else
          return (this.CompletionAndResult ?? (Result)this.Result) == null ? null : (this.CompletionAndResult ?? (Result)this.Result).Credentials;
      }
    }

    /// <summary>
    /// Gets the process finished.
    /// </summary>
    /// <value>
    /// The process finished.
    /// </value>
    public ITaxQuittance ProcessFinished
    {
      get
      {
        var element = this.Element(SdcTag.ProcessFinished);
        // Null when the receiver sent no receipt block.
        return element == null ? null : new TaxQuittance(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the allowed SDC root tags.
    /// </summary>
    /// <value>
    /// The allowed SDC root tags.
    /// </value>
    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.Success;
      }
    }

    #endregion Public properties

    #region Private properties

    /// <summary>
    /// Gets the completion and result.
    /// </summary>
    /// <value>
    /// The completion and result.
    /// </value>
    private CompletionAndResult CompletionAndResult
    {
      get
      {
        // A fresh wrapper is built on every read; Credentials may read it twice.
        var element = this.Element(SdcTag.CompletionAndResult);
        return element == null ? null : new CompletionAndResult(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <value>
    /// The result.
    /// </value>
    private Result Result
    {
      get
      {
        // The standalone result element does not exist below version 4, so reading it there
        // throws.
        if (this.Version < ElmVersion.V4)
          throw this.PropertyNotAvailableException(SdcTag.Result);
        var element = this.Element(SdcTag.Result);
        return element == null ? null : new Result(element, this.Version);
      }
    }

    #endregion Private properties
  }
}
