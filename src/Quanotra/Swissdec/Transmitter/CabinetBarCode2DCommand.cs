/*
 * Generates 2D barcode images for selected staff of each matching case and saves them in a
 * "barcodes" subfolder of the case's location. DoExecute keeps the cases that pass CasePredicate
 * and takes the first receiver of each case frame. It keeps the staff that pass PersonPredicate,
 * extracts a one-person request for each, and saves the generated images under names built by
 * PathFactory. The pipeline is published, so completion is subscribed before Connect starts the
 * work, and both subscriptions go into this.Disposable.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Alririo;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Drawing.Imaging;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetBarCode2DCommand : CabinetCommand
	{
		public CabinetBarCode2DCommand(IBarcode2DOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		private static class Const
		{
			public const string BarcodesFolder = "barcodes";
		}

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var cabinet = target as Cabinet;
			var options = this.CommandOptions;

			// Without Wait, ReleaseClient runs before any barcode work is built or started, not
			// after it completes.
			if (!options.Wait)
			{
				this.ReleaseClient(target);
			}

			var trace = cabinet.Store.CurrentCaseFrame(this.CasePredicate)
				.Flatten();

			var traceReceiver = trace.SelectMany
			(
				c =>
				{
					// Only the first element of each frame sequence is read, and only its first
					// entry. An empty frame yields null, which NonNull drops, so that case
					// produces no barcodes.
					var receiverFrame = c.Take(1).Select(e => e.FirstOrDefault());

					return receiverFrame
						.NonNull()
						.Select(kvReceiver => kvReceiver.Value);
				}
			);

			var traceBarcodes = traceReceiver.SelectMany
			(receiver =>
				{
					// The person predicate matches on EmployeeNumber, so each request should carry
					// exactly one person. PathFactory relies on this through Single, which throws
					// if a request holds zero persons or several persons with the same number.
					var prova = receiver.InitialRequest.Staff
								.Where(this.PersonPredicate)
								.ToObservable()
								.Select
								(
									person => receiver.InitialRequest.Extract
									(
										displayOnly: null,
										receiverPredicate: null,
										personPredicate: p => p.EmployeeNumber == person.EmployeeNumber
									)
								)
								.SelectMany
								(
									request => Barcode2D.Generate(request, cabinet.Services.TaskPoolCompletionMonitor)
									           .Save(
													(index, count) => 
													PathFactory(receiver.CaseId.Location, request.Staff.Single(), index, count), 
													options.ImageFormat
												)
								)
								.Catch
								(
									(OperationCanceledException e) =>
									{
										// The directory, created after the cancel request, must be removed
										receiver.CaseId.Location.GetSubnode(Const.BarcodesFolder).Delete();

										// After the folder cleanup the cancellation is rethrown,
										// so subscribers still end with the error instead of a
										// normal completion.
										return Observable.Throw<string>(e);
									}
								);

				return prova;
			}).Publish();

			// The completion callback is subscribed before Connect is called on the published
			// sequence, so the callback cannot miss the end of the work.
			this.Disposable.Add(traceBarcodes.Subscribe(() => 
			{
				this.RaiseCompleted(target);
			}));
			this.Disposable.Add(traceBarcodes.Connect());
		}

		private IBarcode2DOptions CommandOptions
		{
			get
			{
				return this.Options as IBarcode2DOptions;
			}
		}

		private bool CasePredicate(Case value)
		{
			var caseSpecs = this.CommandOptions.CaseSpecs;
			// An empty CaseSpecs accepts every case. Otherwise a case passes when BestMatches
			// yields at least one match for any spec.
			return !caseSpecs.Any() || caseSpecs.SelectMany(spec => value.Id.BestMatches(spec)).Any();
		}

		private bool PersonPredicate(Person value)
		{
			return this.MatchesEmployeeId(value) && this.HasTaxSalary(value);
		}

		private bool MatchesEmployeeId(Person value)
		{
			var employeeIds = this.CommandOptions.EmployeeIds;
			// An empty EmployeeIds list accepts every person.
			return !employeeIds.Any() || employeeIds.Contains(value.EmployeeNumber);
		}
	
		private bool HasTaxSalary(Person value)
		{
			var taxSalaryGroup = value.TaxSalaryGroup;
			// A person gets no barcode without a tax salary group, or when both TaxSalary and
			// TaxAnnuity are empty.
			return taxSalaryGroup != null && (taxSalaryGroup.TaxSalary.Any() || taxSalaryGroup.TaxAnnuity.Any());
		}

		private string PathFactory(IStoreNodeLocation directory, Person person, int index, int count)
		{	
			// Index and count are joined with no separator. For example, employee 1234, index 1,
			// count 3 and extension ".png" give "1234_13.png".
			var fileName = string.Format
			(
				"{0}_{1}{2}{3}",
				person.EmployeeNumber,
				index,
				count,
				this.CommandOptions.DefaultExtension
			);

			// The barcodes subnode is created on each call, so the folder exists before each image
			// is saved. The cancel handler deletes this same folder.
			return directory
				.CreateSubnode(Const.BarcodesFolder)
				.GetSubleaf(fileName)
				.FullName;
		}
	}
}
