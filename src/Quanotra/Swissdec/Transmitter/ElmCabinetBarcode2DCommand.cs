/*
 * Writes 2D barcode images for the staff of a cabinet's cases. DoExecute checks the options, takes
 * the receiver of each matching case and passes it to CreateBarCode2DObservable. That method
 * extracts a one-person request for each selected staff member, generates its images and saves
 * them in a barcodes folder under the case location. Case specs and employee IDs from the options
 * filter the cases and people, and an empty filter lets all of them through. Only the error or
 * completion of the whole pipeline is raised on the target.
 */
using Alririo;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Reactive;
using Alririo.Reactive.Linq;

using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Storage;

using Quanotra.Swissdec.Storage;

using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
    public class ElmCabinetBarCode2DCommand : CabinetCommand
    {
        public ElmCabinetBarCode2DCommand(IBarcode2DOptions options, Guid cabinetId) : base(options: options, cabinetId: cabinetId)
        {
        }

        protected override void DoExecute(ICommandTarget target)
        {
            ProcessDefaultOptions(target);

            var cabinet = (ElmCabinet)target;
            var options = CommandOptions;

            // When Wait is false, the client is released first, before any barcode work is set up.
            if (options.Wait == false)
            {
                ReleaseClient(target);
            }

            // Only the first emission of each case frame is used, and from it only the first
            // entry. An empty frame yields null, which NonNull drops, so that case produces no
            // barcodes.
            var observable =
                cabinet.Store.CurrentCaseFrame(CasePredicate)
                       .Flatten()
                       .SelectMany(c => c.Take(1)
                                         .Select(receiverFrame => receiverFrame.FirstOrDefault())
                                         .NonNull()
                                         .Select(kvReceiver => kvReceiver.Value))
                       .SelectMany(CreateBarCode2DObservable)
                       .Publish();

            // Subscribing before Connect means no result is lost. The saved file paths are
            // ignored, and only the error or the completion reaches the target.
            Disposable.Add(observable.Subscribe(Actions.Nop, ex => RaiseError(target, ex), () => RaiseCompleted(target)));
            Disposable.Add(observable.Connect());
        }

        private IBarcode2DOptions CommandOptions => Options as IBarcode2DOptions;

        private bool CasePredicate(Case value)
        {
            var specs = CommandOptions.CaseSpecs;

            // An empty spec list matches every case. Otherwise a case matches when its ID
            // best-matches at least one spec.
            return specs.Empty() || specs.SelectMany(spec => value.Id.BestMatches(spec)).Any();
        }

        private bool PersonPredicate(Data.Person value) => MatchesEmployeeId(value) && HasTaxSalary(value);

        private bool MatchesEmployeeId(Data.Person value)
        {
            var ids = CommandOptions.EmployeeIds;

            // An empty ID list selects everyone. Otherwise the person's employee number must be in
            // the list.
            return ids.Empty() || ids.Contains(value.EmployeeNumber);
        }

        private bool HasTaxSalary(Data.Person value)
        {
            var taxSalary = value.TaxSalaryGroup;

            // A person with no tax salary group, or one whose TaxSalary and TaxAnnuity are both
            // empty, gets no barcode.
            return taxSalary != null && (taxSalary.TaxSalary.Any() || taxSalary.TaxAnnuity.Any());
        }

        private string PathFactory(IStoreNodeLocation directory, Data.Person person, int index, int count)
        {
            // Index and count are joined with no separator. For example, employee 42 with index 1,
            // count 3 and extension .png gives 42_13.png in the barcodes subfolder.
            return directory.CreateSubnode(Const.BarcodesFolder).GetSubleaf($"{person.EmployeeNumber}_{index}{count}{CommandOptions.DefaultExtension}").FullName;
        }

        private IObservable<string> CreateBarCode2DObservable(CaseReceiver receiver)
        {
            var initialRequest = receiver.InitialRequest;

            Func<Data.Person, Data.SendRequest> createRequest =
                person => initialRequest.Extract(extractPersonPredicate: e => e.Particulars.EmployeeNumber == person.Particulars.EmployeeNumber);

            // Single() requires the extracted request to hold exactly one staff member.
            // createRequest extracts by employee number to produce such a request.
            Func<Data.SendRequest, Func<int, int, string>> pathFactory = request => (index, count) => PathFactory(receiver.CaseId.Location, request.Staff.Single(), index, count);
            Func<Data.SendRequest, IObservable<string>> createObservable = request => request.Generate().SaveAndDispose(pathFactory(request), CommandOptions.ImageEncoder);

            return
                Observable.Create<string>
                (
                    o =>
                    {
                        // This is set only on normal completion. The cleanup below checks it to
                        // tell a finished run from an aborted one.
                        bool completed = false;
                        var subscription =
                            initialRequest.Staff.Where(PersonPredicate)
                                .ToObservable()
                                .Debug()
                                .Select(createRequest)
                                .SelectMany(createObservable)
                                .Subscribe(o.OnNext, o.OnError,
                                            () =>
                                            {
                                                completed = true;
                                                o.OnCompleted();
                                            });

                        Disposable.Add(subscription);
                        // The cleanup is added to the command's Disposable instead of being
                        // returned, so it runs when that Disposable is disposed. If the run had
                        // not completed by then, the case's whole barcodes folder is deleted.
                        Disposable.Add
                        (
                            System.Reactive.Disposables.Disposable.Create
                            (
                                () =>
                                {
                                    if (completed == false)
                                    {
                                        var barcodeLocation = receiver.CaseId.Location.GetSubnode(Const.BarcodesFolder);

                                        TraceMT.WriteLine($"#### ElmCabinetBarCode2DCommand.Aborted: deleting {barcodeLocation}");
                                        barcodeLocation.Delete();
                                    }
                                }
                            )
                        );

                        return subscription;
                    }
                );
        }

        private static class Const
        {
            public const string BarcodesFolder = "barcodes";
        }
    }
}
