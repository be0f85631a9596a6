/*
 * Builds and filters a salary-declaration send request held as an XML document, exposing its job,
 * substitution and salary-declaration sections as typed wrappers and its receivers as references
 * and instances taken from the job's addressees. Extraction narrows a request to chosen receivers
 * and, optionally, chosen persons. It clones the document, strips addressees, institutions, salary
 * totals, statistic, persons and salaries that are not kept, flags the remaining addressees for
 * the distributor and sets the test-case flag. Document-based constructors trim the document and
 * then run Clean, which drops empty institution and salary-total elements and recomputes salary
 * counters. Tax-at-source periods and residence cantons are each computed lazily once per
 * instance, so they reflect the document as it was on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;
using Alririo.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class SendRequest : ServiceRequest, IEnumerable<IReceiverInstance>
    {
        /// <summary>
        /// An empty id list applies no receiver filter, so every addressee is kept. Otherwise a
        /// reference is kept when its DomainId is in the list, and the list is enumerated again for
        /// each reference.
        /// </summary>
        public static SendRequest Extract(string templateDeclarationUri, bool? testCase, IEnumerable<DomainId> domainIds, bool noMemoize = true)
        {
            if (domainIds.Any())
            {
                return Extract(templateDeclarationUri, testCase, r => domainIds.Contains(r.DomainId), null, noMemoize);
            }
            else
            {
                return Extract(templateDeclarationUri, testCase, null, null, noMemoize);
            }
        }

        /// <summary>
        /// Receiver names are matched against each ReferenceId through BestMatches, and any match
        /// keeps the reference. An empty name list applies no filter.
        /// </summary>
        public static SendRequest Extract(string templateDeclarationUri, bool? testCase, IEnumerable<string> receiverInstanceNames, bool noMemoize = true)
        {
            if (receiverInstanceNames.Any())
            {
                return Extract(templateDeclarationUri, testCase, r => r.ReferenceId.BestMatches(receiverInstanceNames).Any(), null, noMemoize);
            }
            else
            {
                return Extract(templateDeclarationUri, testCase, null, null, noMemoize);
            }
        }

        /// <summary>
        /// Deserializes the template into a SendRequest and extracts from it. The result is null
        /// when no receiver reference passes the predicate.
        /// </summary>
        public static SendRequest Extract(string templateDeclarationUri, bool? testCase = null, Func<IReceiverReference, bool> extractReceiverPredicate = null, Func<Person, bool> extractPersonPredicate = null, bool noMemoize = true)
        {
            return ElmXmlTypeConverter.Instance.Deserialize<SendRequest>(templateDeclarationUri).Extract(testCase, extractReceiverPredicate, extractPersonPredicate);
        }

        public string Id
        {
            get { return RequestContext.RequestId; }
        }

        /// <summary>
        /// A new Job wrapper is created on every read. It is null when the request has no job
        /// element.
        /// </summary>
        public Job Job
        {
            get
            {
                var element = Element(SdcTag.Job);
                return element == null ? null : new Job(element, Version);
            }
            private set { SetElement(SdcTag.Job, value); }
        }

        public ISubstitution Substitution
        {
            get
            {
                var element = Element(SdcTag.Substitution);
                return element == null ? null : Quanotra.Swissdec.Data.Substitution.Create(element, Version);
            }
            // Unlike the Job and SalaryDeclaration setters, this writes the substitution's root
            // element through ForceElement.
            private set { ForceElement(SdcTag.Substitution, value?.Root); }
        }

        public SalaryDeclaration SalaryDeclaration
        {
            get
            {
                var element = Element(SdcTag.SalaryDeclaration);
                return element == null ? null : new SalaryDeclaration(element, Version);
            }
            private set { SetElement(SdcTag.SalaryDeclaration, value); }
        }

        /// <summary>
        /// Requires a salary declaration with a company, since neither is checked for null here.
        /// </summary>
        public Persons Staff
        {
            get { return SalaryDeclaration.Company.Staff; }
        }

        public bool IsTestCase
        {
            // A null TestCase in the request context counts as not a test case.
            get {return this.RequestContext.TestCase ?? false; }
        }

        public DateTime CreationDate
        {
            get { return this.SalaryDeclaration.GeneralSalaryDeclarationDescription.CreationDate; }
        }

        public IEnumerable<IReceiverReference> ReceiverReferences
        {
            // Only addressees flagged ProcessByDistributor are returned, with the tax reference
            // expanded into one reference per residence canton.
            get { return GetReceiverReferences(r => r.ProcessByDistributor, true); }
        }

        public SubstitutionDomain GetSubstitutionDomain(Configuration configuration)
        {
            return new SubstitutionDomain(configuration, Version, RootSdstTag, IsTestCase);
        }

        /// <summary>
        /// IsElmEiv returns a nullable result, so only an explicit true gives Export. False or null
        /// gives Send.
        /// </summary>
        public override RequestKind GetRequestKind(Configuration? configuration = null)
        {            return configuration.IsElmEiv() == true ? RequestKind.Export : RequestKind.Send;
        }

        /// <summary>
        /// Uses the same test as GetRequestKind. ELM EIV configurations start the receiver as
        /// Completed, and all others start it as Ready.
        /// </summary>
        public override ReceiverStepKind? GetReceiverStepKind(Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo)
        {
            return configuration.IsElmEiv() == true ? ReceiverStepKind.Completed : ReceiverStepKind.Ready;
        }

        /// <summary>
        /// The comparer depends on canton expansion, so canton-specific ids can be matched.
        /// SingleOrDefault gives null when nothing matches and throws when more than one reference
        /// matches.
        /// </summary>
        public IReceiverReference GetReceiverReference(ReceiverId referenceId, Func<IReceiverReference, bool> wherePredicate = null, bool instantiateCantonsOfTaxation = false)
        {
            var comparer = ReceiverIdComparer.Get(instantiateCantonsOfTaxation);
            return GetReceiverReferences(wherePredicate, instantiateCantonsOfTaxation).Where(r => comparer.Equals(r.ReferenceId, referenceId)).SingleOrDefault();
        }

        /// <summary>
        /// The single matching reference is expanded to its instances. This throws if the expansion
        /// yields several instances, such as an institution reference with more than one
        /// institution.
        /// </summary>
        public IReceiverInstance GetReceiverInstanceByReference(ReceiverId referenceId, Func<IReceiverReference, bool> wherePredicate = null, bool instantiateCantonsOfTaxation = false)
        {
            var comparer = ReceiverIdComparer.Get(instantiateCantonsOfTaxation);
            return GetReceiverReferences(wherePredicate, instantiateCantonsOfTaxation).Where(r => comparer.Equals(r.ReferenceId, referenceId)).SelectMany(reference => ToInstances(reference)).SingleOrDefault();
        }

        /// <summary>
        /// Matches on InstanceId rather than ReferenceId, after every reference has been expanded
        /// to its instances.
        /// </summary>
        public IReceiverInstance GetReceiverInstanceByInstance(ReceiverId instanceId, Func<IReceiverReference, bool> wherePredicate = null, bool instantiateCantonsOfTaxation = false)
        {
            var comparer = ReceiverIdComparer.Get(instantiateCantonsOfTaxation);
            return GetReceiverInstances(wherePredicate, instantiateCantonsOfTaxation).Where(i => comparer.Equals(i.InstanceId, instanceId)).SingleOrDefault();
        }

        public IEnumerable<IReceiverReference> GetReceiverReferences(Func<IReceiverReference, bool> wherePredicate = null, bool instantiateCantonsOfTaxation = false)
        {
            // With no predicate, all job addressees are returned unfiltered.
            return wherePredicate == null ? GetJobAddressees(instantiateCantonsOfTaxation) : GetJobAddressees(instantiateCantonsOfTaxation).Where(r => wherePredicate(r));
        }

        public IEnumerable<IReceiverInstance> GetReceiverInstances(Func<IReceiverReference, bool> wherePredicate = null, bool instantiateCantonsOfTaxation = false)
        {
            return GetReceiverReferences(wherePredicate, instantiateCantonsOfTaxation).SelectMany(reference => ToInstances(reference));
        }

        public IEnumerable<ReceiverAccountingPeriod> GetReceiverAccountingPeriods(bool instantiateCantonsOfTaxation = false)
        {
            return GetReveiverAccountingPeriods(null, instantiateCantonsOfTaxation);
        }

        /// <summary>
        /// A null predicate keeps every period. General periods come from processed
        /// non-tax-at-source instances, and tax-at-source periods come from the lazy cache. That
        /// cached part ignores instantiateCantonsOfTaxation and does not change after first use.
        /// </summary>
        public IEnumerable<ReceiverAccountingPeriod> GetReveiverAccountingPeriods(Func<ReceiverAccountingPeriod, bool> predicate, bool instantiateCantonsOfTaxation = false)
        {
            predicate = predicate ?? (_ => true);
            return GeneralReceiverAccountingPeriods(instantiateCantonsOfTaxation).Concat(taxAtSourceAccountingPeriods.Value).Where(period => predicate(period));
        }

        /// <summary>
        /// A null id list keeps every receiver. Otherwise a reference is kept when any listed id
        /// equals it under the comparer, which defaults to ReceiverIdComparer.Loose.
        /// </summary>
        public SendRequest Extract(bool? testCase = null, IEnumerable<ReceiverId> referenceIds = null, IReceiverIdComparer comparer = null)
        {
            if (referenceIds == null)
            {
                return Extract(testCase, r => true, null);
            }
            else
            {
                comparer = comparer ?? ReceiverIdComparer.Loose;
                return Extract(testCase, r => referenceIds.Where(srid => comparer.Equals(srid, r.ReferenceId)).Any());
            }
        }

        public SendRequest Extract(bool? testCase = null, Func<IReceiverReference, bool> extractReceiverPredicate = null, Func<Person, bool> extractPersonPredicate = null)
        {
            // A null predicate selects every job addressee.
            extractReceiverPredicate = extractReceiverPredicate ?? (_ => true);
            return Extract(testCase, GetReceiverReferences(extractReceiverPredicate), extractPersonPredicate);
        }

        public SendRequest Extract(bool? testCase, IEnumerable<IReceiverReference> receivers, Func<Person, bool> extractPersonPredicate = null)
        {
            // Intersect uses default equality of the reference objects, so only references from
            // this request's own addressees can match.
            var subset = GetReceiverReferences().Intersect(receivers).ToArraySlim();
            if (subset.Any()) //There must be at least one matching receiver to extract anything
            {
                var current = GetReceiverReferences().ToArraySlim();
                SendRequest result;
                // A person predicate always forces the removal path, even when every receiver is
                // kept.
                if (current.SequenceEquivalent(subset) && extractPersonPredicate == null)
                {
                    
                    // Nullable comparison, so a null flag on both sides counts as equal. When
                    // nothing would change, the same instance is returned rather than a copy.
                    if (current.All(r => r.ProcessByDistributor) && RequestContext.TestCase == testCase)
                    {
                        return this; //No change needed
                    }
                    else
                    {
                        result = Clone(); //We can activate the filter without changing the data
                    }
                }
                else
                {
                    // Works on a clone, so this request's document is left untouched.
                    result = Clone().RemoveExcept(subset.Select(r => r.ReferenceId), extractPersonPredicate);
                }
                // Every addressee left in the result is flagged for processing. Example:
                // addressees A, B and C with receivers {B} give a clone holding only B's data,
                // with B flagged.
                result.SetProcessByDistributorMutable(_ => true);
                result.RequestContext.TestCase = testCase;
                // The result is returned as a further copy with blank lines removed, not as the
                // clone that was modified.
                return result.CloneRemoveBlankLines();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies of this request, read back from its document.
        /// </summary>
        public SendRequest Clone() => Clone<SendRequest>();

        public SendRequest CloneRemoveBlankLines() => CloneRemoveBlankLines<SendRequest>();

        /// <summary>
        /// Mutates this request in place and returns it for chaining.
        /// </summary>
        public SendRequest SubstituteMutable(ISubstitution substitutionInfo)
        {
            Substitution = substitutionInfo;
            return this;
        }

        /// <summary>
        /// Copy-on-write. When the selector would pick a different set than the currently processed
        /// one, a clone gets the selector applied to each addressee. Otherwise, or with a null
        /// selector, this instance is returned unchanged.
        /// </summary>
        public SendRequest SetProcessByDistributor(Func<IReceiverReference, bool> valueSelector = null)
        {
            if (valueSelector != null)
            {
                var current = GetReceiverReferences(r => r.ProcessByDistributor);
                var target = GetReceiverReferences(valueSelector);
                if (!current.SequenceEquivalent(target))
                {
                    var result = this.Clone();
                    result.Job.Addressees.ForEach(r => r.ProcessByDistributor = valueSelector(r));
                    return result;
                }
            }
            return this;
        }

        /// <summary>
        /// In-place counterpart of SetProcessByDistributor. A null selector leaves the flags as
        /// they are.
        /// </summary>
        public void SetProcessByDistributorMutable(Func<IReceiverReference, bool> valueSelector = null)
        {
            if (valueSelector != null)
            {
                Job.Addressees.ForEach(r => r.ProcessByDistributor = valueSelector(r));
            }
        }

        public override void AssertValid()
        {
        }

        /// <summary>
        /// Enumerating a request yields only processed instances, with one tax instance per
        /// residence canton.
        /// </summary>
        public IEnumerator<IReceiverInstance> GetEnumerator() { return GetReceiverInstances(r => r.ProcessByDistributor, instantiateCantonsOfTaxation: true).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString()
        {
            // Lists every accounting period comma-separated, with cantons not expanded.
            return string.Join(", ", GetReceiverAccountingPeriods().Select(x => x.ToString()));
        }

        /// <summary>
        /// Every constructor creates both lazy caches. Constructors built from a context skip
        /// Clean, while document-based ones trim the document first and run Clean last.
        /// </summary>
        protected SendRequest(RequestContext requestContext, SdstTag tag) :base(requestContext, tag) 
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
        }
        protected SendRequest(System.Xml.Linq.XDocument document) : base(document.TrimContentMutable())
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
            Clean();
        }
        protected SendRequest(System.Xml.Linq.XDocument document, ElmVersion version) : base(document.TrimContentMutable(), version) 
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
            Clean();
        }
        protected SendRequest(RequestContext requestContext, SdstTag tag, Func<IReceiverReference, bool> processByDistributorPredicate) : base(requestContext, tag)
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
            // Applies the predicate to the addressee flags. A null predicate keeps the flags from
            // the document.
            SetProcessByDistributorMutable(processByDistributorPredicate);
        }
        protected SendRequest(System.Xml.Linq.XDocument document, Func<IReceiverReference, bool> processByDistributorPredicate) : base(document.TrimContentMutable())
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
            SetProcessByDistributorMutable(processByDistributorPredicate);
            Clean();
        }
        protected SendRequest(System.Xml.Linq.XDocument document, ElmVersion version, Func<IReceiverReference, bool> processByDistributorPredicate) : base(document.TrimContentMutable(), version)
        {
            taxAtSourceAccountingPeriods = new Lazy<IEnumerable<ReceiverAccountingPeriod>>(CreateTaxAtSourceAccountingPeriods);
            cantonsOfTaxation = new Lazy<string[]>(CreateCantonsOfTaxation);
            SetProcessByDistributorMutable(processByDistributorPredicate);
            Clean();
        }
        /// <summary>
        /// Fixed order of the request's child elements: context, job, substitution, then salary
        /// declaration.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags { get { yield return SdcTag.RequestContext; yield return SdcTag.Job; yield return SdcTag.Substitution; yield return SdcTag.SalaryDeclaration; } }

        /// <summary>
        /// Needs a salary declaration with a company and staff. Only institutions and salary totals
        /// are null-checked before use.
        /// </summary>
        private SendRequest Clean()
        {
            var company = SalaryDeclaration.Company;
            var institutions = company.Institutions;
            var salaryTotals = company.SalaryTotals;
            if (institutions != null && !institutions.Any()) //For some reason an empty element was created
            {
                institutions.Root.Remove();
            }
            if (salaryTotals != null && !salaryTotals.Any()) //For some reason an empty element was created
            {
                salaryTotals.Root.Remove();
            }

            var staff = company.Staff.ToArraySlim();
            // Counters are rebuilt from every salary of every staff member, so they match the
            // document after loading.
            company.SalaryCounters.Update(staff.SelectMany(p => p.AllSalaries));

            return this;
        }

        /// <summary>
        /// Edits this request in place and is only called on a clone. Persons are filtered first
        /// and salaries second, and the counters are rebuilt at the end from what remains.
        /// </summary>
        private SendRequest RemoveExcept(IEnumerable<ReceiverId> receiverIds, Func<Person, bool> keepPersonPredicate = null)
        {
            var company = this.SalaryDeclaration.Company;
            var institutions = company.Institutions ?? Enumerable.Empty<IReceiverReferenceEntity>();
            var salaryTotals = company.SalaryTotals ?? Enumerable.Empty<IReceiverReferenceEntity>();
            var statistic = company.Statistic;

            //Remove unneeded institutions, salaryTotal, addressees
            var toBeDeleted = Job.Addressees.AsEnumerable<IReceiverReferenceEntity>().Concat(institutions).Concat(salaryTotals).Where(x => !receiverIds.Contains(x.ReferenceId)).ToArraySlim();
            // The candidates are collected into an array before any removal, so detaching nodes
            // does not disturb the query that found them.
            toBeDeleted.ForEach(x => x.Root.Remove());

            // The statistic has its own ReceiverId and is removed unless that id is among the kept
            // receivers.
            if (statistic != null && !receiverIds.Contains(statistic.ReceiverId))
            {
                statistic.Root.Remove();
            }

            //Remove salaries not going to the accepted receivers
            var persons = company.Staff.ToArraySlim();
            // When persons were detached, staff is read again so that later steps skip the removed
            // persons.
            if(persons.RemovePersons(keepPersonPredicate) > 0)
            {
                persons = company.Staff.ToArraySlim();
            }

            // The count is of persons removed for having no salaries left, not of salaries. So
            // staff is reread only when persons vanished.
            if(persons.RemoveSalariesExcept(receiverIds) > 0)
            {
                persons = company.Staff.ToArraySlim();
            }

            company.SalaryCounters.Update(persons.SelectMany(p => p.AllSalaries));

            return this;
        }

        /// <summary>
        /// Institution references map to the company's matching institutions, which can be zero or
        /// several. A statistic reference maps to one statistic instance, and any other reference
        /// maps to one tax instance named by the reference's InstanceName.
        /// </summary>
        private IEnumerable<IReceiverInstance> ToInstances(IReceiverReference reference)
        {
            var domainId = reference.DomainId;
            if (domainId.IsInstitution)
            {
                return SalaryDeclaration.Company.Institutions.GetInstitutions(reference).Cast<IReceiverInstance>();
            }
            else if (domainId == DomainId.Statistic)
            {
                return EnumerableEx.Return(new VStatisticInstance(Version));
            }
            else
            {
                return EnumerableEx.Return(new VTaxInstance(Version, reference.ReferenceId.InstanceName));
            }
        }

        /// <summary>
        /// With expansion on, the single tax reference is replaced by one VTaxReference per
        /// distinct residence canton, placed after the other addressees. Example: addressees X and
        /// T with cantons c1 and c2 give X, T@c1, T@c2. SingleOrDefault throws if there are several
        /// tax references. Without a tax reference, or with expansion off, the addressees are
        /// returned as they are.
        /// </summary>
        private IEnumerable<IReceiverReference> GetJobAddressees(bool instantiateCantonsOfTaxation)
        {
            if (instantiateCantonsOfTaxation)
            {
                var addressees = this.Job.Addressees.ToArraySlim();
                var taxReference = addressees.OfType<ITaxReference>().SingleOrDefault();
                if (taxReference != null)
                {
                    var cantonNames = this.cantonsOfTaxation.Value;
                    return addressees
                        .Where(r => !(r is ITaxReference))
                        .Concat(
                        cantonNames
                            .Select(cantonOfTaxation => new VTaxReference(taxReference, cantonOfTaxation)));
                }
            }
            return Job.Addressees;
        }

        private string[] CreateCantonsOfTaxation()
        {
            // Distinct keeps first-seen staff order. The result is cached by the lazy field.
            return SalaryDeclaration.Company.Staff.Select(p => p.Particulars.ResidenceCanton).Distinct().ToArray();
        }

        /// <summary>
        /// Merges periods from salary totals and from staff salaries, removes duplicates, and
        /// builds an array so the cached value is fixed.
        /// </summary>
        private IEnumerable<ReceiverAccountingPeriod> CreateTaxAtSourceAccountingPeriods()
        {
            var company = SalaryDeclaration.Company;

            var result = CreateTaxAtSourceAccountingPeriodsFromSalaryTotals(company).Concat(CreateTaxAtSourceAccountingPeriodsFromStaff(company)).Distinct();

            return result.ToArray();
        }

        private IEnumerable<ReceiverAccountingPeriod> CreateTaxAtSourceAccountingPeriodsFromSalaryTotals(Company company = null)
        {
            // Salary totals feed periods only from ElmVersion.V4 on. Totals without a current
            // month are skipped.
            if (Version >= ElmVersion.V4)
            {
                company = company ?? SalaryDeclaration.Company;
                if (company.SalaryTotals != null)
                {
                    var result =
                        from totals in company.SalaryTotals.TaxAtSourceTotals.Select(totals => new { totals, period = totals.TotalMonth.CurrentMonth })
                        where totals.period != null
                        select new ReceiverAccountingPeriod(ToInstanceId(totals.totals.ReferenceId), totals.totals.ReferenceId, totals.period);
                    return result;
                }
            }
            return Enumerable.Empty<ReceiverAccountingPeriod>();
        }

        private IEnumerable<ReceiverAccountingPeriod> CreateTaxAtSourceAccountingPeriodsFromStaff(Company company = null)
        {
            // A missing staff gives no periods. Each tax-at-source salary gives one period for its
            // current month.
            var staff = (company ?? SalaryDeclaration.Company).Staff;
            if(staff == null)
            {
                return Enumerable.Empty<ReceiverAccountingPeriod>();
            }
            var result = from salary in staff.TaxAtSourceSalaries
                         select new ReceiverAccountingPeriod(ToInstanceId(salary.ReferenceId), salary.ReferenceId, salary.CurrentMonth);
            return result;
        }

        /// <summary>
        /// Every processed non-tax-at-source instance gets the declaration's general accounting
        /// period.
        /// </summary>
        private IEnumerable<ReceiverAccountingPeriod> GeneralReceiverAccountingPeriods(bool instantiateCantonsOfTaxation)
        {
            var generalPeriod = this.SalaryDeclaration.GeneralSalaryDeclarationDescription.AccountingPeriod;
            return GetReceiverInstances(r => r.ProcessByDistributor, instantiateCantonsOfTaxation)
                .Where(r => !(r is ITaxAtSourceInstance))
                .Select(r => new ReceiverAccountingPeriod(r.InstanceId, r.ReferenceId, generalPeriod));
        }

        private ReceiverId ToInstanceId(ReceiverId referenceId)
        {
            // Resolves with no predicate and no canton expansion. The reference must map to
            // exactly one instance.
            return GetReceiverInstanceByReference(referenceId).InstanceId;
        }

        /// <summary>
        /// Cached on first use and never refreshed.
        /// </summary>
        private readonly Lazy<IEnumerable<ReceiverAccountingPeriod>> taxAtSourceAccountingPeriods;
        /// <summary>
        /// Residence cantons used to expand the tax reference. They are cached on first use.
        /// </summary>
        private readonly Lazy<string[]> cantonsOfTaxation;
    }

    internal static class Mixins
    {
        /// <summary>
        /// A null predicate removes nobody and returns 0. Otherwise each rejected person's element
        /// is detached, and the number of persons removed is returned.
        /// </summary>
        public static int RemovePersons(this IEnumerable<Person> persons, Func<Person, bool> keepPersonPredicate = null)
        {
            var result = 0;
            if (keepPersonPredicate != null)
            {
                foreach (var p in persons)
                {

                    if (!keepPersonPredicate(p)) //Person to be removed from file
                    {
                        p.Root.Remove();
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds up persons removed across the materialized list. Salaries are removed without being
        /// counted.
        /// </summary>
        public static int RemoveSalariesExcept(this IEnumerable<Person> persons, IEnumerable<ReceiverId> receiverIds)
        {
            var result = 0;
            foreach (var person in persons.ToArraySlim())
            {
                result += person.RemoveSalariesExcept(receiverIds);
            }
            return result;
        }

        /// <summary>
        /// Groups and salaries are collected into arrays before removal so that detaching does not
        /// disturb iteration. Emptied groups are removed, and a person left with no groups is
        /// removed too. Example: groups g1 {A, B} and g2 {C} with kept {A} leave g1 {A}, remove g2
        /// and return 0.
        /// </summary>
        public static int RemoveSalariesExcept(this Person person, IEnumerable<ReceiverId> receiverIds)
        {
            foreach (var group in person.AllSalaryGroups.ToArraySlim())
            {
                foreach (var salary in group.ToArraySlim())
                {
                    if (!receiverIds.Contains(salary.ReferenceId))
                    {
                        salary.Root.Remove();
                    }
                }
                if (!group.Any())
                {
                    group.Root.Remove();
                }
            }

            if (!person.AllSalaryGroups.Any()) //Person is not paid by any instance
            {                
                person.Root.Remove();
                return 1; //Person removed
            }
            return 0;
        }
    }
}
