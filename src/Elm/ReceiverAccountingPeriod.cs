/*
 * Pairs a reference receiver and an instance receiver with an accounting period. Equality and
 * hashing are delegated to ReceiverAccountingPeriodComparer.StrictByComposite. Two values are
 * equal when their combined ids match under the strict id comparer and their periods are equal.
 */
using System;
using System.Collections.Generic;

namespace Elm
{
  public sealed class ReceiverAccountingPeriod : IEquatable<ReceiverAccountingPeriod>
  {
    
    public ReceiverAccountingPeriod(ReceiverId instanceId, ReceiverId referenceId, AccountingPeriod accountingPeriod)
    {
      this.InstanceId = instanceId;
      this.ReferenceId = referenceId;
      this.AccountingPeriod = accountingPeriod;
    }

    public AccountingPeriod AccountingPeriod { get; }

    public ReceiverId InstanceId { get; }

    public ReceiverId ReferenceId { get; }

    public DomainId DomainId => this.ReferenceId.DomainId;

    /// <summary>
    /// Puts the reference's instance name first and the instance's name second, under the
    /// reference's domain. Names split as AB plus empty and as A plus B give the same composite, so
    /// those two values compare equal.
    /// </summary>
    public ReceiverId CompositeId => new ReceiverId(this.DomainId, this.ReferenceId.InstanceName + this.InstanceId.InstanceName);

    public static readonly ReceiverAccountingPeriod Unknown = new ReceiverAccountingPeriod(ReceiverId.Unknown, ReceiverId.Unknown, Elm.AccountingPeriod.Unknwon);

    public string DisplayName => string.Concat(this.GetDisplayNameAtoms(includeInstanceName: true));

    public string DisplayNameNoInstance => string.Concat(this.GetDisplayNameAtoms(includeInstanceName: false));

    public override string ToString() => this.DisplayName;

    public override int GetHashCode()
    {
      return ReceiverAccountingPeriodComparer.StrictByComposite.GetHashCode(this);
    }

    public override bool Equals(object obj)
    {
      return this.Equals(obj as ReceiverAccountingPeriod);
    }

    public bool Equals(ReceiverAccountingPeriod other)
    {
      return ReceiverAccountingPeriodComparer.StrictByComposite.Equals(this, other);
    }

    /// <summary>
    /// Builds the domain's short name, then the bracketed period, then, if asked for and non-empty,
    /// the reference's bracketed instance name. For a Month with instance X this gives
    /// ShortName[yyyy-MM][X].
    /// </summary>
    IEnumerable<string> GetDisplayNameAtoms(bool includeInstanceName)
    {
      yield return this.ReferenceId.DomainId.ShortName;

      yield return $"[{AccountingPeriod}]";

      var instanceName = this.ReferenceId.InstanceName;

      if (includeInstanceName && string.IsNullOrEmpty(instanceName) == false)
      {
        yield return $"[{instanceName}]";
      }
    }
  }
}
