/*
 * Exposes Swissdec response XML as read-only typed views. Each class wraps an XElement through
 * SwissdecData, and its getters look up children by SdcTag or SdTag. A getter either converts the
 * child's text with XElement's explicit operators or wraps the child in another view built with
 * this.Version. Control runs from a UvgLaa or UvgzLaac salary result to its status views, then
 * from a success view to its totals consumer and down to branch, category or canton rows. No state
 * is cached, so every read walks the XML again. Most types override AllowedSdcRootTags or
 * AllowedSdRootTags to name the root elements they accept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Alririo.Xml;
namespace Quanotra.Swissdec.Data
{
    
    
    /// <summary>
    /// <para>EmptyResultButSendReason</para>
    /// </summary>
    public class UvgLaaCompletionReleaseIsMissing : UvgLaaMinimalResultStatus, ICompletionReleaseIsMissing
    {
        
        /// <summary>
        /// Adds nothing to UvgLaaMinimalResultStatus except a narrower root list. Institution and
        /// AddresseeContext come from the two bases. UvgLaaSalaryResult creates this view through
        /// the version-taking overload below.
        /// </summary>
        public UvgLaaCompletionReleaseIsMissing(XElement element) : 
                base(element)
        {
        }

        public UvgLaaCompletionReleaseIsMissing(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    /// <summary>
    /// Cuts the base's four status tags down to one, so this view names only
    /// CompletionReleaseIsMissing as its root.
    /// </summary>
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.CompletionReleaseIsMissing;
        }
    }
    }
    
    
    
    /// <summary>
    /// Shared base for the four UvgLaa status views. It ties Institution to UvgLaaConsumer and
    /// replaces the root list of ResultStatus with its own. The status views share no code with the
    /// UvgzLaac family below ResultStatus, so a change here does not reach that family.
    /// </summary>
    public abstract class UvgLaaMinimalResultStatus : ResultStatus
    {
        
        public UvgLaaMinimalResultStatus(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Institution</para>
        /// </summary>
        public override IReceiverConsumer Institution
        {
            get
            {
                // Returns null when no Institution child exists. Otherwise each read builds a new
                // UvgLaaConsumer and passes this object's Version, so the nested view reads under
                // the same version as its parent.
                XElement e = this.Element(SdcTag.Institution);
                if (e != null)
                {
                        return new UvgLaaConsumer(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgLaaMinimalResultStatus(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // These four tags are exactly the ones the four subclasses narrow to. Unlike the
            // ResultStatus list, Error is absent and NotSupported is present.
            yield return SdcTag.NotSupported;
            yield return SdcTag.CompletionReleaseIsMissing;
            yield return SdcTag.Processing;
            yield return SdcTag.Success;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>ServerDoesNotReturnResultStatusCode</para>
    /// </summary>
    public class UvgLaaNotSupported : UvgLaaMinimalResultStatus, IResultNotSupported
    {
        
        /// <summary>
        /// Has no fields of its own. A caller learns the outcome from the type and reads
        /// Institution or AddresseeContext through the bases.
        /// </summary>
        public UvgLaaNotSupported(XElement element) : 
                base(element)
        {
        }
        
        public UvgLaaNotSupported(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.NotSupported;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>RequestInWork</para>
    /// </summary>
    public class UvgLaaProcessing : UvgLaaMinimalResultStatus, IResultProcessing
    {
        
        /// <summary>
        /// The only UvgLaa status view that adds a field: an optional expected availability time.
        /// </summary>
        public UvgLaaProcessing(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>ExpectedAvailability</para>
        /// </summary>
        public System.Nullable<DateTime> ExpectedAvailability
        {
            get
            {
                // The nullable DateTime conversion gives null when the ExpectedAvailability child
                // is absent. It throws FormatException when the text is present but is not an XML
                // schema date/time.
                return (System.Nullable<DateTime>)this.Element(SdcTag.ExpectedAvailability);
            }
        }
        
        public UvgLaaProcessing(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.Processing;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>SalaryResult</para>
    /// </summary>
    public class UvgLaaSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
    {
        
        /// <summary>
        /// Entry view for one UvgLaa salary result. Each of its four status getters looks for one
        /// child tag and wraps it in the matching UvgLaa view.
        /// </summary>
        public UvgLaaSalaryResult(XElement element) : 
                base(element)
        {
        }

        public override DomainId DomainId
        {
            get
            {
                // The value is fixed by the class, so callers can tell a UvgLaa result from a
                // UvgzLaac one without reading the XML.
                return DomainId.UvgLaa;
            }
        }
        
        public override IResultNotSupported NotSupported
        {
            get
            {
                // Null when no NotSupported child exists. The four status getters are separate
                // lookups, so a caller finds the outcome by testing which one is non-null. Nothing
                // here checks that only one is present.
                XElement e = this.Element(SdcTag.NotSupported);
                if (e != null)
                {
                        return new UvgLaaNotSupported(e, this.Version);
                }
                return null;
            }
        }
        
        public override ICompletionReleaseIsMissing CompletionReleaseIsMissing
        {
            get
            {
                XElement e = this.Element(SdcTag.CompletionReleaseIsMissing);
                if (e != null)
                {
                        // Wraps the child in the UvgLaa variant, which gives Institution as a
                        // UvgLaaConsumer rather than the UvgzLaac consumer.
                        return new UvgLaaCompletionReleaseIsMissing(e, this.Version);
                }
                return null;
            }
        }
        
        public override IResultProcessing Processing
        {
            get
            {
                XElement e = this.Element(SdcTag.Processing);
                if (e != null)
                {
                        // Returns a UvgLaaProcessing view. A caller reaches ExpectedAvailability
                        // only through that concrete type, because the getter's declared type is
                        // IResultProcessing.
                        return new UvgLaaProcessing(e, this.Version);
                }
                return null;
            }
        }
        
        public override IResultSuccess Success
        {
            get
            {
                XElement e = this.Element(SdcTag.Success);
                if (e != null)
                {
                        // A non-null Success is the only route in this file from a UvgLaa result
                        // to its totals, through QuittanceWithoutCompletion.
                        return new UvgLaaSuccess(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgLaaSalaryResult(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // The root is the branch tag, not a status tag. The status elements are read as its
            // children.
            yield return SdcTag.UvgLaa;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>SmallSuccessResultInRespSalary</para>
    /// </summary>
    public class UvgLaaSuccess : UvgLaaMinimalResultStatus, IResultSuccess
    {
        
        public UvgLaaSuccess(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>QuittanceWithoutCompletion</para>
        /// </summary>
        public UvgLaaTotalsConsumer QuittanceWithoutCompletion
        {
            get
            {
                // Reads the UvgLaa quittance tag, which is the same tag UvgLaaTotalsConsumer names
                // as its root, so the wrapper and its target match. Returns null when the tag is
                // absent.
                XElement e = this.Element(SdcTag.UvgLaaQuittanceWithoutCompletion);
                if (e != null)
                {
                        return new UvgLaaTotalsConsumer(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgLaaSuccess(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.Success;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>EmptyResultButSendReason</para>
    /// </summary>
    public class UvgzLaacCompletionReleaseIsMissing : UvgzLaacMinimalResultStatus, ICompletionReleaseIsMissing
    {
        
        /// <summary>
        /// Mirrors UvgLaaCompletionReleaseIsMissing. Only the base differs, which makes Institution
        /// a UvgzLaacConsumer.
        /// </summary>
        public UvgzLaacCompletionReleaseIsMissing(XElement element) : 
                base(element)
        {
        }

        public UvgzLaacCompletionReleaseIsMissing(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.CompletionReleaseIsMissing;
        }
    }
    }
    
    
    
    /// <summary>
    /// Shared base for the four UvgzLaac status views. It matches the UvgLaa base line for line
    /// except for the consumer type it builds.
    /// </summary>
    public abstract class UvgzLaacMinimalResultStatus : ResultStatus
    {
        
        public UvgzLaacMinimalResultStatus(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Institution</para>
        /// </summary>
        public override IReceiverConsumer Institution
        {
            get
            {
                XElement e = this.Element(SdcTag.Institution);
                if (e != null)
                {
                        // The null rule is the same as in the UvgLaa base: no Institution child
                        // gives null. Otherwise each read builds a new UvgzLaacConsumer carrying
                        // this.Version.
                        return new UvgzLaacConsumer(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgzLaacMinimalResultStatus(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // The same four tags as the UvgLaa base. Error is left out here as well.
            yield return SdcTag.NotSupported;
            yield return SdcTag.CompletionReleaseIsMissing;
            yield return SdcTag.Processing;
            yield return SdcTag.Success;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>ServerDoesNotReturnResultStatusCode</para>
    /// </summary>
    public class UvgzLaacNotSupported : UvgzLaacMinimalResultStatus, IResultNotSupported
    {
        
        /// <summary>
        /// A marker view like UvgLaaNotSupported, with no fields of its own.
        /// </summary>
        public UvgzLaacNotSupported(XElement element) : 
                base(element)
        {
        }
        
        public UvgzLaacNotSupported(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.NotSupported;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>RequestInWork</para>
    /// </summary>
    public class UvgzLaacProcessing : UvgzLaacMinimalResultStatus, IResultProcessing
    {
        
        public UvgzLaacProcessing(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>ExpectedAvailability</para>
        /// </summary>
        public System.Nullable<DateTime> ExpectedAvailability
        {
            get
            {
                // Absent child gives null. Text that is not an XML schema date/time throws
                // FormatException.
                return (System.Nullable<DateTime>)this.Element(SdcTag.ExpectedAvailability);
            }
        }
        
        public UvgzLaacProcessing(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.Processing;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>SalaryResult</para>
    /// </summary>
    public class UvgzLaacSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
    {
        
        /// <summary>
        /// Entry view for one UvgzLaac salary result. It is built the same way as
        /// UvgLaaSalaryResult, but every status getter returns the UvgzLaac variant.
        /// </summary>
        public UvgzLaacSalaryResult(XElement element) : 
                base(element)
        {
        }

        public override DomainId DomainId
        {
            get
            {
                // Fixed to UvgzLaac. This is what separates the two salary-result classes for a
                // caller holding only the interface.
                return DomainId.UvgzLaac;
            }
        }
        
        public override IResultNotSupported NotSupported
        {
            get
            {
                XElement e = this.Element(SdcTag.NotSupported);
                if (e != null)
                {
                        // Null when no NotSupported child exists. As in the UvgLaa class, the
                        // status getters do not exclude one another.
                        return new UvgzLaacNotSupported(e, this.Version);
                }
                return null;
            }
        }
        
        public override ICompletionReleaseIsMissing CompletionReleaseIsMissing
        {
            get
            {
                XElement e = this.Element(SdcTag.CompletionReleaseIsMissing);
                if (e != null)
                {
                        return new UvgzLaacCompletionReleaseIsMissing(e, this.Version);
                }
                return null;
            }
        }
        
        public override IResultProcessing Processing
        {
            get
            {
                XElement e = this.Element(SdcTag.Processing);
                if (e != null)
                {
                        return new UvgzLaacProcessing(e, this.Version);
                }
                return null;
            }
        }
        
        public override IResultSuccess Success
        {
            get
            {
                XElement e = this.Element(SdcTag.Success);
                if (e != null)
                {
                        // A non-null Success leads to UvgzLaacSuccess, whose
                        // QuittanceWithoutCompletion opens the UvgzLaac totals.
                        return new UvgzLaacSuccess(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgzLaacSalaryResult(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // The root is the UvgzLaac branch tag. The status tags are looked up beneath it.
            yield return SdcTag.UvgzLaac;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>SmallSuccessResultInRespSalary</para>
    /// </summary>
    public class UvgzLaacSuccess : UvgzLaacMinimalResultStatus, IResultSuccess
    {
        
        public UvgzLaacSuccess(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>QuittanceWithoutCompletion</para>
        /// </summary>
        public UvgzLaacTotalsConsumer QuittanceWithoutCompletion
        {
            get
            {
                // Uses the UvgzLaac quittance tag, which is the same tag UvgzLaacTotalsConsumer
                // names as its root. Returns null when the tag is absent.
                XElement e = this.Element(SdcTag.UvgzLaacQuittanceWithoutCompletion);
                if (e != null)
                {
                        return new UvgzLaacTotalsConsumer(e, this.Version);
                }
                return null;
            }
        }
        
        public UvgzLaacSuccess(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.Success;
        }
    }
    }
    
    
    
    /// <summary>
    /// <para>Error</para>
    /// </summary>
    public class ResultError : Error, IResultError
    {
        
        /// <summary>
        /// Derives from Error rather than ResultStatus, so it does not share the AddresseeContext
        /// lookup defined there. It fills the IResultError members by hand instead.
        /// </summary>
        public ResultError(XElement element) : 
                base(element)
        {
        }
        
        public AddresseeContext AddresseeContext
        {
            get
            {
                // Every read throws NotSupportedException. Code holding an IResultError must not
                // read AddresseeContext unless it handles that exception.
                throw new NotSupportedException();
            }
        }
        
        public IReceiverConsumer Institution
        {
            get
            {
                // Always null, because no Institution child is looked up for an error view.
                return null;
            }
        }

        public ResultError(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // Narrows the accepted root to the Error tag alone.
            yield return SdcTag.Error;
        }
    }
    }
    
    
    
    /// <summary>
    /// Common base for the status views. It supplies the AddresseeContext lookup and leaves
    /// Institution abstract, so each branch family chooses its own consumer type.
    /// </summary>
    public abstract class ResultStatus : SwissdecData, IResultStatus
    {
        
        public ResultStatus(XElement element) : 
                base(element)
        {
        }

        /// <summary>
        /// <para>ReceiverGatheringInstitution</para>
        /// </summary>
        public AddresseeContext AddresseeContext
        {
            get
            {
                // Null when the AddresseeContext child is missing. Otherwise each read builds a
                // new AddresseeContext carrying this.Version.
                XElement e = this.Element(SdcTag.AddresseeContext);
                if (e != null)
                {
                        return new AddresseeContext(e, this.Version);
                }
                return null;
            }
        }
     
        /// <summary>
        /// <para>Institution</para>
        /// </summary>
        public abstract IReceiverConsumer Institution{get;}

        public ResultStatus(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // Names Error but not NotSupported. Both minimal-status bases replace this list as a
            // whole rather than adding to it.
            yield return SdcTag.Error;
            yield return SdcTag.Success;
            yield return SdcTag.Processing;
            yield return SdcTag.CompletionReleaseIsMissing;
        }
    }
    }
    
    
    /// <summary>
    /// <para>Totals of AHV/AVS Reconciliation</para>
    /// </summary>
    public class AhvAvsTotalsConsumer : SwissdecData
    {
        
        /// <summary>
        /// Totals view for the AHV/AVS quittance. Five amounts are required and one is optional.
        /// </summary>
        public AhvAvsTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total AHV/AVS Incomes </para>
        /// </summary>
        public decimal TotalAhvAvsIncomes
        {
            get
            {
                // The decimal conversion throws ArgumentNullException when the child is missing
                // and parses the text with XmlConvert. For example, "1234.50" gives 1234.50m, but
                // "1'234.50" or "1,234.50" throws FormatException.
                return (decimal)this.Element(SdTag.TotalAhvAvsIncomes);
            }
        }
        
        /// <summary>
        /// <para>Total AHV/AVS Payable</para>
        /// </summary>
        public decimal TotalAhvAvsOpen
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalAhvAvsOpen);
            }
        }
        
        /// <summary>
        /// <para>Total ALV/AC Incomes</para>
        /// </summary>
        public decimal TotalAlvAcIncomes
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalAlvAcIncomes);
            }
        }
        
        /// <summary>
        /// <para>Total ALV/AC Payable</para>
        /// </summary>
        public decimal TotalAlvAcOpen
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalAlvAcOpen);
            }
        }
        
        /// <summary>
        /// <para>Total ALVZ/ACS Incomes</para>
        /// </summary>
        public decimal TotalAlvzAcsIncomes
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalAlvzAcsIncomes);
            }
        }
        
        /// <summary>
        /// <para>Total FLG/LFA Incomes </para>
        /// </summary>
        public System.Nullable<decimal> TotalFlgLfaIncomes
        {
            get
            {
                // The only optional amount in this class. A missing TotalFlgLfaIncomes child gives
                // null instead of throwing, but bad text still throws FormatException.
                return (System.Nullable<decimal>)this.Element(SdTag.TotalFlgLfaIncomes);
            }
        }
        
        public AhvAvsTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // Root is the AHV/AVS quittance tag.
            yield return SdcTag.AhvAvsQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// <para>Totals of FAK/CAF Reconciliation</para>
    /// </summary>
    public class FakCafTotalsConsumer : SwissdecData, IEnumerable<TotalFakCafPerCanton>
    {
        
        /// <summary>
        /// Acts as the sequence of its per-canton rows, so callers can foreach over it directly.
        /// </summary>
        public FakCafTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total FAK/CAF per canton</para>
        /// </summary>
        private IEnumerable<TotalFakCafPerCanton> TotalFakCafPerCanton
        {
            get
            {
                // The Select runs lazily, so each enumeration queries the XML again and builds new
                // TotalFakCafPerCanton objects. With no matching children the sequence is empty,
                // not null.
                return this.Elements(SdTag.TotalFakCafPerCanton).Select(e => new TotalFakCafPerCanton(e, this.Version));
            }
        }
        
        public System.Collections.Generic.IEnumerator<TotalFakCafPerCanton> GetEnumerator()
        {
            // Each call starts a new lazy query over the current XML, so two loops over the same
            // object never share row instances.
            return this.TotalFakCafPerCanton.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator forwards to the generic one, so both loops see the same
            // rows.
            return this.GetEnumerator();
        }
        
        public FakCafTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.FakCafQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// <para>Total FAK/CAF for each canton</para>
    /// </summary>
    public class TotalFakCafPerCanton : SwissdecData
    {
        
        /// <summary>
        /// One canton row. It has no root override, so it keeps the root rules inherited from
        /// SwissdecData.
        /// </summary>
        public TotalFakCafPerCanton(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>totalFakCafContributorySalary</para>
        /// </summary>
        public decimal TotalFakCafContributorySalary
        {
            get
            {
                // Required: the conversion throws ArgumentNullException when the child is missing.
                return (decimal)this.Element(SdTag.TotalFakCafContributorySalary);
            }
        }
        
        /// <summary>
        /// <para>Total FAK/CAF family supplement during the period</para>
        /// </summary>
        public System.Nullable<decimal> TotalFakCafFamilyIncomeSupplement
        {
            get
            {
                // Optional: a missing family supplement gives null, but malformed text still
                // throws.
                return (System.Nullable<decimal>)this.Element(SdTag.TotalFakCafFamilyIncomeSupplement);
            }
        }
        
        /// <summary>
        /// <para>Canton</para>
        /// </summary>
        public string Canton
        {
            get
            {
                // The string conversion returns null when Canton is absent. Otherwise it returns
                // the element's full text value as written, with no trimming or validation.
                return (string)this.Element(SdTag.Canton);
            }
        }
        
        public TotalFakCafPerCanton(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Total by category within InsuranceBranch</para>
    /// </summary>
    public class GenericCategoryTotal : SwissdecData
    {
        
        /// <summary>
        /// Category row shared by the KtgAmc and UvgzLaac category totals. Those two lists differ
        /// only in the child tag they select.
        /// </summary>
        public GenericCategoryTotal(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Code of the category within the InsuranceBranch</para>
        /// </summary>
        public string CategoryCode
        {
            get
            {
                // A missing CategoryCode gives null rather than an exception, unlike the two
                // totals below.
                return (string)this.Element(SdTag.CategoryCode);
            }
        }
        
        /// <summary>
        /// <para>Total for Females</para>
        /// </summary>
        public decimal FemaleTotal
        {
            get
            {
                // Throws ArgumentNullException when FemaleTotal is missing. Parsing follows
                // XmlConvert, so "0" gives 0m and an empty element throws FormatException.
                return (decimal)this.Element(SdTag.FemaleTotal);
            }
        }
        
        /// <summary>
        /// <para>Total for males</para>
        /// </summary>
        public decimal MaleTotal
        {
            get
            {
                return (decimal)this.Element(SdTag.MaleTotal);
            }
        }
        
        public GenericCategoryTotal(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Summary of all categories within the KtgAmc branch</para>
    /// </summary>
    public class KtgAmcCategoryTotals : SwissdecData, IEnumerable<GenericCategoryTotal>
    {
        
        /// <summary>
        /// Sequence of KtgAmc category rows. It has no root override of its own.
        /// </summary>
        public KtgAmcCategoryTotals(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>KTG_AMC Category</para>
        /// </summary>
        private IEnumerable<GenericCategoryTotal> KtgAmcCategoryTotal
        {
            get
            {
                // Lazy and rebuilt on each enumeration. Each child becomes a GenericCategoryTotal
                // that shares this object's Version.
                return this.Elements(SdTag.KtgAmcCategoryTotal).Select(e => new GenericCategoryTotal(e, this.Version));
            }
        }
        
        public System.Collections.Generic.IEnumerator<GenericCategoryTotal> GetEnumerator()
        {
            return this.KtgAmcCategoryTotal.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
        public KtgAmcCategoryTotals(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Totals of KtgAmc Reconciliation</para>
    /// </summary>
    public class KtgAmcTotalsConsumer : SwissdecData
    {
        
        public KtgAmcTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total by ktgAmc Category</para>
        /// </summary>
        public KtgAmcCategoryTotals KtgAmcCategoryTotals
        {
            get
            {
                // Null when the category list is absent, so callers must check before enumerating.
                XElement e = this.Element(SdTag.KtgAmcCategoryTotals);
                if (e != null)
                {
                        return new KtgAmcCategoryTotals(e, this.Version);
                }
                return null;
            }
        }
        
        /// <summary>
        /// <para>KtgAmc ehemaligeAMC</para>
        /// </summary>
        public decimal KtgAmcMasterTotal
        {
            get
            {
                // Required amount that throws when missing, unlike the optional
                // KtgAmcCategoryTotals above.
                return (decimal)this.Element(SdTag.KtgAmcMasterTotal);
            }
        }
        
        public KtgAmcTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.KtgAmcQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// Quittance view for statistics. Unlike the other totals views, it reads its one count through
    /// an SdcTag rather than an SdTag.
    /// </summary>
    public class StatisticQuittance : SwissdecData
    {
        
        public StatisticQuittance(XElement element) : 
                base(element)
        {
        }

        public int NumberOfPersonTags
        {
            get
            {
                // The int conversion uses XmlConvert: "7" gives 7, but "7.0" throws
                // FormatException. A missing child throws ArgumentNullException.
                return (int)this.Element(SdcTag.NumberOfPersonTags);
            }
        }

        public StatisticQuittance(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.StatisticQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// Base for the three tax-at-source totals. It accepts any of their roots, and each subclass
    /// narrows the list to its own tag.
    /// </summary>
    public class TaxAtSourceTotalsBase : SwissdecData
    {
        
        public TaxAtSourceTotalsBase(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Month to report in (Used with MtaKorrekturMonat only)</para>
        /// </summary>
        public AccountingPeriod CurrentMonth
        {
            get
            {
                // Read as a nullable DateTime, so a missing CurrentMonth gives null instead of an
                // exception.
                System.Nullable<DateTime> e = (System.Nullable<DateTime>)this.Element(SdTag.CurrentMonth);
                if ((e == null))
                {
                    return null;
                }
                // Only a present date is wrapped into an AccountingPeriod.Month. The
                // AccountingPeriod return type lets callers handle it like any other period.
                return new AccountingPeriod.Month(e.Value);
            }
        }
        
        /// <summary>
        /// <para>Settlement Month </para>
        /// </summary>
        public System.Nullable<DateTime> Month
        {
            get
            {
                // Returned as a raw nullable DateTime, not as an AccountingPeriod like
                // CurrentMonth.
                return (System.Nullable<DateTime>)this.Element(SdTag.Month);
            }
        }
        
        /// <summary>
        /// <para>Time Period</para>
        /// </summary>
        public TimePeriod Period
        {
            get
            {
                // Null when there is no Period child. Otherwise a TimePeriod view carrying the
                // same Version.
                XElement e = this.Element(SdTag.Period);
                if (e != null)
                {
                        return new TimePeriod(e, this.Version);
                }
                return null;
            }
        }
        
        /// <summary>
        /// <para>Total of taxable earnings</para>
        /// </summary>
        public decimal TotalTaxableEarning
        {
            get
            {
                // Required decimal: a missing child throws ArgumentNullException. For example,
                // "980.00" gives 980.00m.
                return (decimal)this.Element(SdTag.TotalTaxableEarning);
            }
        }
        
        /// <summary>
        /// <para>Total of Tax at source</para>
        /// </summary>
        public decimal TotalTaxAtSource
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalTaxAtSource);
            }
        }
        
        /// <summary>
        /// <para>Total of commisions</para>
        /// </summary>
        public decimal TotalCommission
        {
            get
            {
                return (decimal)this.Element(SdTag.TotalCommission);
            }
        }

        public TaxAtSourceTotalsBase(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdTag>  AllowedSdRootTags
    {
        get
        {
            // These are the three roots the subclasses each narrow to, so the base alone accepts
            // any of them.
            yield return SdTag.CorrectionMonth;
            yield return SdTag.TotalMonth;
            yield return SdTag.TotalYear;
        }
    }
    }
    
    
    /// <summary>
    /// Tax-at-source quittance, holding a current month, any number of correction months and a year
    /// total.
    /// </summary>
    public class TaxAtSourceTotalsConsumer : SwissdecData
    {
        
        public TaxAtSourceTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Current MonthToSettle Reconciliation</para>
        /// </summary>
        public TaxAtSourceTotalsMonth TotalMonth
        {
            get
            {
                // Null when the TotalMonth child is absent. Otherwise a TaxAtSourceTotalsMonth
                // view.
                XElement e = this.Element(SdTag.TotalMonth);
                if (e != null)
                {
                        return new TaxAtSourceTotalsMonth(e, this.Version);
                }
                return null;
            }
        }
        
        /// <summary>
        /// <para>Reconciliation for one or more correction MonthToSettle</para>
        /// </summary>
        public System.Collections.Generic.IEnumerable<TaxAtSourceTotalsCorrectionMonth> CorrectionMonth
        {
            get
            {
                // One view per CorrectionMonth child, built lazily on each enumeration. The
                // sequence is empty when there are none.
                return this.Elements(SdTag.CorrectionMonth).Select(e => new TaxAtSourceTotalsCorrectionMonth(e, this.Version));
            }
        }
        
        /// <summary>
        /// <para>Current Year Reconciliation</para>
        /// </summary>
        public TaxAtSourceTotalsPeriod TotalYear
        {
            get
            {
                // The year total uses TaxAtSourceTotalsPeriod, and its root list names TotalYear.
                XElement e = this.Element(SdTag.TotalYear);
                if (e != null)
                {
                        return new TaxAtSourceTotalsPeriod(e, this.Version);
                }
                return null;
            }
        }
        
        public TaxAtSourceTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            yield return SdcTag.TaxAtSourceQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// Adds no fields. It only narrows the accepted root to CorrectionMonth.
    /// </summary>
    public class TaxAtSourceTotalsCorrectionMonth : TaxAtSourceTotalsBase
    {
        
        public TaxAtSourceTotalsCorrectionMonth(XElement element) : 
                base(element)
        {
        }

        public TaxAtSourceTotalsCorrectionMonth(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdTag>  AllowedSdRootTags
    {
        get
        {
            // Narrowed to CorrectionMonth, the tag whose children TaxAtSourceTotalsConsumer wraps
            // as this type.
            yield return SdTag.CorrectionMonth;
        }
    }
    }
    
    
    /// <summary>
    /// Adds no fields. It only narrows the accepted root to TotalMonth.
    /// </summary>
    public class TaxAtSourceTotalsMonth : TaxAtSourceTotalsBase
    {
        
        public TaxAtSourceTotalsMonth(XElement element) : 
                base(element)
        {
        }

        public TaxAtSourceTotalsMonth(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdTag>  AllowedSdRootTags
    {
        get
        {
            yield return SdTag.TotalMonth;
        }
    }
    }
    
    
    /// <summary>
    /// Adds no fields. It only narrows the accepted root to TotalYear.
    /// </summary>
    public class TaxAtSourceTotalsPeriod : TaxAtSourceTotalsBase
    {
        
        public TaxAtSourceTotalsPeriod(XElement element) : 
                base(element)
        {
        }

        public TaxAtSourceTotalsPeriod(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdTag>  AllowedSdRootTags
    {
        get
        {
            yield return SdTag.TotalYear;
        }
    }
    }
    
    
    /// <summary>
    /// <para>Timeperiod</para>
    /// </summary>
    public class TimePeriod : SwissdecData
    {
        
        /// <summary>
        /// A from/until pair read from a Period element.
        /// </summary>
        public TimePeriod(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>FromDate</para>
        /// </summary>
        public DateTime From
        {
            get
            {
                // The DateTime conversion is not nullable, so a missing From child throws
                // ArgumentNullException and unparsable text throws FormatException.
                return (DateTime)this.Element(SdTag.From);
            }
        }
        
        /// <summary>
        /// <para>ToDate</para>
        /// </summary>
        public DateTime Until
        {
            get
            {
                return (DateTime)this.Element(SdTag.Until);
            }
        }
        
        public TimePeriod(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdTag>  AllowedSdRootTags
    {
        get
        {
            // Root is Period, the tag TaxAtSourceTotalsBase reads to build this view.
            yield return SdTag.Period;
        }
    }
    }
    
    
    /// <summary>
    /// One UvgLaa branch row, with an identifier and separate female and male totals.
    /// </summary>
    public class UvgLaaBranchTotal : SwissdecData
    {
        
        public UvgLaaBranchTotal(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>BranchIdentifier</para>
        /// </summary>
        public string BranchIdentifier
        {
            get
            {
                // A missing BranchIdentifier gives null, because this is a string conversion.
                return (string)this.Element(SdTag.BranchIdentifier);
            }
        }
        
        /// <summary>
        /// <para>Totals for woman</para>
        /// </summary>
        public UvgLaaGenericTotal FemaleTotals
        {
            get
            {
                // Unlike the null-checked getters in this file, this one checks nothing first.
                // Whatever Element returns for FemaleTotals goes straight to the
                // UvgLaaGenericTotal constructor.
                return new UvgLaaGenericTotal(this.Element(SdTag.FemaleTotals), this.Version);
            }
        }
        
        /// <summary>
        /// <para>Totals for men</para>
        /// </summary>
        public UvgLaaGenericTotal MaleTotals
        {
            get
            {
                // Same pattern as FemaleTotals: a new UvgLaaGenericTotal is built on every read
                // around the MaleTotals child.
                return new UvgLaaGenericTotal(this.Element(SdTag.MaleTotals), this.Version);
            }
        }
        
        public UvgLaaBranchTotal(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Summary of all branches of AhaBvg</para>
    /// </summary>
    public class UvgLaaBranchTotals : SwissdecData, IEnumerable<UvgLaaBranchTotal>
    {
        
        /// <summary>
        /// Sequence of UvgLaaBranchTotal rows. It has no root override of its own.
        /// </summary>
        public UvgLaaBranchTotals(XElement element) : 
                base(element)
        {
        }

        private IEnumerable<UvgLaaBranchTotal> Totals
        {
            get
            {
                // Lazy and rebuilt on every enumeration. It gives an empty sequence when no
                // UvgLaaBranchTotal children exist.
                return this.Elements(SdTag.UvgLaaBranchTotal).Select(e => new UvgLaaBranchTotal(e, this.Version));
            }
        }
        
        public System.Collections.Generic.IEnumerator<UvgLaaBranchTotal> GetEnumerator()
        {
            return this.Totals.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
        public UvgLaaBranchTotals(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Generic structure used for komplementaryBvg and main ahaBvg</para>
    /// </summary>
    public class UvgLaaGenericTotal : SwissdecData
    {
        
        /// <summary>
        /// Pair of required amounts used for both the female and male totals of a branch.
        /// </summary>
        public UvgLaaGenericTotal(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total Nbu/Bu/Anp/Ap </para>
        /// </summary>
        public decimal NbuBuAnpApTotal
        {
            get
            {
                // Throws ArgumentNullException when NbuBuAnpApTotal is missing. The text is parsed
                // in XmlConvert decimal format.
                return (decimal)this.Element(SdTag.NbuBuAnpApTotal);
            }
        }

        public decimal BuApTotal
        {
            get
            {
                // Required like the total above. For example, "0.00" gives 0.00m, while an empty
                // element throws FormatException.
                return (decimal)this.Element(SdTag.BuApTotal);
            }
        }
        
        public UvgLaaGenericTotal(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Totals of UvgLaa Reconciliation</para>
    /// </summary>
    public class UvgLaaTotalsConsumer : SwissdecData
    {
        
        /// <summary>
        /// Top of the UvgLaa totals tree: an optional branch list plus required master total and
        /// person counts.
        /// </summary>
        public UvgLaaTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total by Branch</para>
        /// </summary>
        public UvgLaaBranchTotals UvgLaaBranchTotals
        {
            get
            {
                // Null when UvgLaaBranchTotals is absent, so callers must check before
                // enumerating.
                XElement e = this.Element(SdTag.UvgLaaBranchTotals);
                if (e != null)
                {
                        return new UvgLaaBranchTotals(e, this.Version);
                }
                return null;
            }
        }
        
        /// <summary>
        /// <para>UvgLaa except Ahv</para>
        /// </summary>
        public decimal UvgLaaMasterTotal
        {
            get
            {
                // Required amount that throws when missing.
                return (decimal)this.Element(SdTag.UvgLaaMasterTotal);
            }
        }
        
        /// <summary>
        /// <para>NumberOfFemalePersons</para>
        /// </summary>
        public decimal NumberOfFemalePersons
        {
            get
            {
                // Counts are read as decimal, not int, so "12" gives 12m and "12.0" also parses,
                // unlike NumberOfPersonTags. A missing child throws.
                return (decimal)this.Element(SdTag.NumberOfFemalePersons);
            }
        }
        
        /// <summary>
        /// <para>NumberOfMalePersons</para>
        /// </summary>
        public decimal NumberOfMalePersons
        {
            get
            {
                return (decimal)this.Element(SdTag.NumberOfMalePersons);
            }
        }
        
        public UvgLaaTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
    protected override IEnumerable<SdcTag>  AllowedSdcRootTags
    {
        get
        {
            // Same tag UvgLaaSuccess reads for QuittanceWithoutCompletion.
            yield return SdcTag.UvgLaaQuittanceWithoutCompletion;
        }
    }
    }
    
    
    /// <summary>
    /// <para>Summary of all categories within the <code>UvgzLaac</code> branch</para>
    /// </summary>
    public class UvgzLaacCategoryTotals : SwissdecData, IEnumerable<GenericCategoryTotal>
    {
        
        /// <summary>
        /// Sequence of UvgzLaac category rows, reusing GenericCategoryTotal.
        /// </summary>
        public UvgzLaacCategoryTotals(XElement element) : 
                base(element)
        {
        }

        /// <summary>
        /// <para>UvgzLaac Category</para>
        /// </summary>
        private IEnumerable<GenericCategoryTotal> UvgzLaacCategoryTotal
        {
            get
            {
                // Lazy and rebuilt per enumeration. It is empty when no UvgzLaacCategoryTotal
                // children exist.
                return this.Elements(SdTag.UvgzLaacCategoryTotal).Select(e => new GenericCategoryTotal(e, this.Version));
            }
        }
        
        public System.Collections.Generic.IEnumerator<GenericCategoryTotal> GetEnumerator()
        {
            return this.UvgzLaacCategoryTotal.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
        public UvgzLaacCategoryTotals(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
    }
    
    
    /// <summary>
    /// <para>Totals of <code>UvgzLaac</code> Reconciliation</para>
    /// </summary>
    public class UvgzLaacTotalsConsumer : SwissdecData
    {
        
        /// <summary>
        /// UvgzLaac totals: an optional category list plus a required master total.
        /// </summary>
        public UvgzLaacTotalsConsumer(XElement element) : 
                base(element)
        {
        }
        
        /// <summary>
        /// <para>Total by UvgzLaac Category</para>
        /// </summary>
        public UvgzLaacCategoryTotals UvgzLaacCategoryTotals
        {
            get
            {
                // Null when UvgzLaacCategoryTotals is absent.
                XElement e = this.Element(SdTag.UvgzLaacCategoryTotals);
                if (e != null)
                {
                        return new UvgzLaacCategoryTotals(e, this.Version);
                }
                return null;
            }
        }
        
        /// <summary>
        /// <para>UvgzLaac except AHV from june 2001 (ehemaliges AMC)</para>
        /// </summary>
        public decimal UvgzLaacMasterTotal
        {
            get
            {
                // Required amount: a missing child throws ArgumentNullException, and malformed
                // text throws FormatException.
                return (decimal)this.Element(SdTag.UvgzLaacMasterTotal);
            }
        }
        
        public UvgzLaacTotalsConsumer(XElement element, ElmVersion version) : 
                base(element, version)
        {
        }
        
        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get
            {
                // Same tag UvgzLaacSuccess reads for QuittanceWithoutCompletion.
                yield return SdcTag.UvgzLaacQuittanceWithoutCompletion;
            }
        }
    }
}
