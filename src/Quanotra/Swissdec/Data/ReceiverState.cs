using DomainId = Quanotra.Swissdec.DomainId;

using ReceiverId = Quanotra.Swissdec.ReceiverId;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>ReceiverState</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.SwissdecData"/>
  /// <seealso cref="Quanotra.Swissdec.IReceiverReferenceEntity"/>
  /// <seealso cref="Quanotra.Swissdec.IReceiverState"/>
  public abstract class ReceiverState : SwissdecData, IReceiverState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReceiverState"/> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public ReceiverState(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Overload that also takes the ELM version; version-dependent members below branch on it, so
    /// states read from version 4 or later documents must be built with the matching version.
    /// </summary>
    public ReceiverState(XElement element, ElmVersion version)
      : base(element, version)
    {
    }

    #region IReceiverState Members

    /// <summary>
    /// Fixed per subclass; together with ReferenceName it forms ReferenceId and selects which
    /// identification type CreateIdentification builds.
    /// </summary>
    public abstract DomainId DomainId
    {
      get;
    }

    #endregion IReceiverState Members

    #region IReceiverReferenceEntity Members

    /// <summary>
    /// Gets the receiver referenc id.
    /// </summary>
    /// <value>
    /// The id.
    /// </value>
    public ReceiverId ReferenceId
    {
      get
      {
        // Built on every read, so a subclass whose ReferenceName reads an attribute reflects the
        // current element each time.
        return new ReceiverId(this.DomainId, this.ReferenceName);
      }
    }

    /// <summary>
    /// The unique name used to reference an instance of this.
    /// </summary>
    protected abstract string ReferenceName { get; }

    #endregion IReceiverReferenceEntity Members

    #region IReceiverState Members

    /// <summary>
    /// Gets the kind.
    /// </summary>
    /// <value>
    /// The kind.
    /// </value>
    public ReceiverStateKind Kind
    {
      get
      {
        // Status uses Single(), so this throws when the element holds none or several of the
        // status children.
        var status = this.Status;
        if (status is IPlausibilityDelayed)
          return ReceiverStateKind.Delayed;
        if (status is IPlausibilityIgnored)
          return ReceiverStateKind.Ignored;
        if (status is IPlausibilityProcessing)
          return ReceiverStateKind.Processing;
        if (status is IPlausibilityError)
          return ReceiverStateKind.Error;
        if (status is IPlausibilitySuccess)
          return ReceiverStateKind.Success;
        // Reached only if Status returns an implementation outside the five plausibility
        // interfaces.
        throw new System.NotImplementedException();
      }
    }

    #endregion IReceiverState Members

    #region IReceiverState Members

    /// <summary>
    /// Gets a value indicating whether this instance has completion login info.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance has completion login info; otherwise, <c>false</c>.
    /// </value>
    public bool HasCompletionLoginInfo
    {
      get
      {
        // Success is rebuilt from the element on each read; the local avoids parsing it twice.
        var success = this.Success;
        return success != null && success.Completion != null;
      }
    }

    /// <summary>
    /// Gets the completion login info.
    /// </summary>
    /// <value>
    /// The completion login info.
    /// </value>
    public ICompletionLoginInfo CompletionLoginInfo
    {
      get
      {
        var success = this.Success;
        // The returned object is the success itself, so PlausibilitySuccess must keep implementing
        // ICompletionLoginInfo for this to work.
        if (success != null && success.Completion != null)
          return this.Success;
        return null;
      }
    }

    #endregion IReceiverState Members

    #region public IPlausibilityStatus Members

    /// <summary>
    /// Gets the delayed.
    /// </summary>
    /// <value>
    /// The delayed.
    /// </value>
    public IPlausibilityDelayed Delayed
    {
      get
      {
        // The delayed state does not exist from version 4 on, so reading it there throws instead
        // of returning null.
        if (this.Version >= ElmVersion.V4)
          throw this.PropertyNotAvailableException(SdcTag.Delayed);
        var element = this.Element(SdcTag.Delayed);
        return element == null ? null : new PlausibilityDelayed(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the ignored.
    /// </summary>
    /// <value>
    /// The ignored.
    /// </value>
    public IPlausibilityIgnored Ignored
    {
      get
      {
        // Only the presence of the child matters; the returned object carries no data from it.
        return this.Element(SdcTag.Ignored) == null ? null :  new PlausibilityIgnored();
      }
    }

    /// <summary>
    /// Gets the processing.
    /// </summary>
    /// <value>
    /// The processing.
    /// </value>
    public IPlausibilityProcessing Processing
    {
      get
      {
        return this.Element(SdcTag.Processing) == null ? null : new PlausibilityProcessing();
      }
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>
    /// The error.
    /// </value>
    public IPlausibilityError Error
    {
      get
      {
        var element = this.Element(SdcTag.Error);
        return element == null ? null : new PlausibilityError(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the success.
    /// </summary>
    /// <value>
    /// The success.
    /// </value>
    public IPlausibilitySuccess Success
    {
      get
      {
        var element = this.Element(SdcTag.Success);
        return element == null ? null : new PlausibilitySuccess(element, this.Version);
      }
    }

    /// <summary>
    /// Gets the status.
    /// </summary>
    /// <value>
    /// The status.
    /// </value>
    public IPlausibilityStatus Status
    {
      get
      {
        // Exactly one status child is expected; zero or more than one makes Single() throw
        // InvalidOperationException.
        return this.Statuses.Single();
      }
    }

    #endregion public IPlausibilityStatus Members

    #region IReceiverState Members

    /// <summary>
    /// Gets the reference.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <returns></returns>
    public IReceiverReference GetReference(SendRequest request)
    {
      // The final argument and the ProcessByDistributor filter are passed through unchanged to the
      // request lookup.
      return request.GetReceiverReference(this.ReferenceId, r => r.ProcessByDistributor, true);
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <returns></returns>
    public IReceiverInstance GetInstance(SendRequest request)
    {
      return request.GetReceiverInstanceByReference(this.ReferenceId, r => r.ProcessByDistributor, true);
    }

    /// <summary>
    /// Creates the identification.
    /// </summary>
    /// <param name="sendRequest">The send request.</param>
    /// <returns></returns>
    public IReceiverIdentification CreateIdentification(SendRequest sendRequest)
    {
      // Identifications exist for BVG/LPP at any version and for every domain from version 4 on;
      // otherwise null is returned.
      if (this.DomainId == DomainId.BvgLpp || this.Version >= ElmVersion.V4)
      {
        if (this is IInstitutionState)
        {
          // SingleOrDefault throws if more than one institution matches this state, and a missing
          // one yields null instead of an identification.
          var institutionInstance = sendRequest.SalaryDeclaration.Company.Institutions.GetInstitutions(this).SingleOrDefault();
          if (institutionInstance == null)
            return null;

          // Guards against pairing the credentials of one receiver with another receiver's
          // institution data.
          if (this.ReferenceId != institutionInstance.ReferenceId)
            throw new System.ArgumentException("this and institution reference IDs should match");
          // Success is dereferenced without a null check, so this path expects a success status;
          // Credentials may still be null.
          var credentials = this.Success.Credentials;
          return this.CreateInstitutionIdentification(credentials, institutionInstance);
        }
        if (this is IOfficeState)
        {
          // An office without credentials yields no identification rather than one built from
          // null.
          var credentials = this.Success.Credentials;
          return credentials == null ? null : this.CreateOfficeIdentification(credentials);
        }
        throw new System.NotImplementedException();
      }
      return null;
    }

    #endregion IReceiverState Members

    #region Private methods

    /// <summary>
    /// Gets the statuses.
    /// </summary>
    /// <value>
    /// The statuses.
    /// </value>
    private IEnumerable<IPlausibilityStatus> Statuses
    {
      get
      {
        // Each status getter returns null when its element is absent, so only the present ones
        // remain.
        return this.StatusesHelper.Where(s => s != null);
      }
    }

    /// <summary>
    /// Gets the statuses helper.
    /// Needed to avoid compiler error on iterator.
    /// </summary>
    /// <value>
    /// The statuses helper.
    /// </value>
    private IEnumerable<IPlausibilityStatus> StatusesHelper
    {
      get
      {
        // Order decides nothing for Status, since Single() rejects more than one non-null entry.
        yield return this.Success;
        yield return this.Processing;
        yield return this.Ignored;
        yield return this.Error;
        // Skipped from version 4 on because the Delayed getter throws there.
        if (this.Version < ElmVersion.V4)
          yield return this.Delayed;
      }
    }

    /// <summary>
    /// Create an institution response.
    /// </summary>
    /// <param name="credentials">The credentials.</param>
    /// <param name="institutionInstance">The institution instance.</param>
    /// <returns></returns>
    private IInstitutionIdentification CreateInstitutionIdentification(Credentials credentials, IInstitutionInstance institutionInstance)
    {
      // One branch per institution domain; a new InstitutionState subclass needs its own branch
      // here or creation throws.
      if (this.DomainId == DomainId.BvgLpp)
        return BvgLppIdentification.Create(credentials, institutionInstance);

      if (this.DomainId == DomainId.KtgAmc)
        return new KtgAmcIdentification(credentials, institutionInstance);

      if (this.DomainId == DomainId.UvgLaa)
        return new UvgLaaIdentification(credentials, institutionInstance);

      if (this.DomainId == DomainId.UvgzLaac)
        return new UvgzLaacIdentification(credentials, institutionInstance);

      if (this.DomainId == DomainId.AhvAvs)
        return new AhvAvsIdentification(credentials, institutionInstance);

      if (this.DomainId == DomainId.FakCaf)
        return new FakCafIdentification(credentials, institutionInstance);

      if (this.DomainId == DomainId.TaxAtSource)
        return new TaxAtSourceIdentification(credentials, institutionInstance);

      throw new NotImplementedException();
    }

    /// <summary>
    /// Create an office response.
    /// </summary>
    /// <param name="credentials">The credentials.</param>
    /// <returns></returns>
    private IOfficeIdentification CreateOfficeIdentification(Credentials credentials)
    {
      // The cast assumes every Tax-domain office state is a TaxState; any other type gives null
      // and a NullReferenceException.
      if (this.DomainId == DomainId.Tax)
        return new TaxIdentification(credentials, (this as TaxState).Canton);

      if (this.DomainId == DomainId.Statistic)
        return new StatisticIdentification(credentials);

      throw new NotImplementedException();
    }

    #endregion Private methods
  }
}
