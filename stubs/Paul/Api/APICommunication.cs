// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService, PaulStateService). It is not the engine and computes
// no payroll and no KLE declaration: it lets the project's code run. It knows one command and one
// query, on the one domain object the project names (the company summary); the commands and
// queries of the engine that it does not know fail with an ArgumentException that names them.
// Its notifications come from what is done to it (the actions dispatched to it, its command);
// it keeps its data as JSON files in the folder "paul" under the storage path.

using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Newtonsoft.Json;

using Paul.Domains.Salaires;
using Paul.Messages;
using Paul.Storage;

namespace Paul.Api
{
	/// <summary>
	/// The entry point of the engine on one storage: commands, queries, the notifications the
	/// engine raises and the requests it wants sent.
	/// </summary>
	public sealed class APICommunication : IDisposable
	{
		/// <summary>
		/// Saves the company summary given as JSON (the same as the save action).
		/// </summary>
		public const string SaveCompanySummaryCommand = "SaveCompanySummary";

		/// <summary>
		/// The saved company summary (nothing when none was saved).
		/// </summary>
		public const string CompanySummaryQuery = "CompanySummary";

		public static IEnumerable<string> GetCommands()
		{
			return new[] { APICommunication.SaveCompanySummaryCommand };
		}

		public static IEnumerable<string> GetQueries()
		{
			return new[] { APICommunication.CompanySummaryQuery };
		}

		/// <summary>
		/// Opens the engine on the storage at <paramref name="path"/>. The project passes
		/// ("quanotra", true, false) for the last three arguments; what they set in the engine is
		/// not known from the calls and the stand-in does not use them.
		/// </summary>
		public APICommunication(StorageType storageType, string path, string application, bool option1, bool option2)
		{
			if (string.IsNullOrEmpty (path))
			{
				throw new ArgumentException ("The storage path is missing", nameof (path));
			}

			this.StorageType = storageType;
			this.StoragePath = path;
		}

		public StorageType StorageType { get; }

		public string StoragePath { get; }

		/// <summary>
		/// Runs a command with its arguments (JSON text or null); its notifications go to
		/// <see cref="GetNotifications"/>.
		/// </summary>
		public void RunCommand(string command, string args)
		{
			switch (command)
			{
				case APICommunication.SaveCompanySummaryCommand:
					if (string.IsNullOrWhiteSpace (args))
					{
						throw new ArgumentException (string.Format ("Command {0} needs a company summary as JSON", command));
					}
					var companySummary = JsonConvert.DeserializeObject<CompanySummary> (args);
					this.notifications.OnNext (this.Save (companySummary));
					break;

				default:
					throw new ArgumentException (string.Format ("Command {0} is not known to the KLE payroll engine stand-in", command));
			}
		}

		/// <summary>
		/// Runs a query, once per subscription, and yields its results.
		/// </summary>
		public IObservable<object> RunQuery(string query, string args)
		{
			return Observable.Defer (() =>
			{
				switch (query)
				{
					case APICommunication.CompanySummaryQuery:
						var companySummary = this.Load ();
						return companySummary == null ? Observable.Empty<object> () : Observable.Return<object> (companySummary);

					default:
						return Observable.Throw<object> (new ArgumentException (string.Format ("Query {0} is not known to the KLE payroll engine stand-in", query)));
				}
			});
		}

		/// <summary>
		/// The notifications the engine raises outside of the actions (those of its commands), on
		/// <paramref name="scheduler"/>; ends when the engine is disposed.
		/// </summary>
		public IObservable<INotification> GetNotifications(IScheduler scheduler)
		{
			return this.notifications.ObserveOn (scheduler);
		}

		/// <summary>
		/// The requests the engine wants sent to the KLE service. The stand-in builds no
		/// declaration, so it asks for none.
		/// </summary>
		public IObservable<XmlRequest> GetRequests(IScheduler scheduler)
		{
			return Observable.Never<XmlRequest> ();
		}

		/// <summary>
		/// Hands the KLE service's answer to a request of <see cref="GetRequests"/> back to the
		/// engine. The stand-in sent no request, so no response belongs to it.
		/// </summary>
		public void SetResponse(XmlResponse response)
		{
			throw new ArgumentException (string.Format ("{0} answers no request of the KLE payroll engine stand-in", response));
		}

		public void Dispose()
		{
			this.notifications.OnCompleted ();
			this.notifications.Dispose ();
		}

		public override string ToString()
		{
			return string.Format ("{0}[{1}:{2}]", nameof (APICommunication), this.StorageType, this.StoragePath);
		}

		/// <summary>
		/// Writes the company summary into the storage and gives the notification of it.
		/// </summary>
		internal INotification Save(CompanySummary companySummary)
		{
			lock (this.storageLock)
			{
				Directory.CreateDirectory (this.StorageFolder);
				File.WriteAllText (this.CompanySummaryFile, JsonConvert.SerializeObject (companySummary, Formatting.Indented));
			}

			return new CompanySummarySaved (companySummary);
		}

		private CompanySummary Load()
		{
			lock (this.storageLock)
			{
				return File.Exists (this.CompanySummaryFile) ? JsonConvert.DeserializeObject<CompanySummary> (File.ReadAllText (this.CompanySummaryFile)) : null;
			}
		}

		private string StorageFolder => Path.Combine (this.StoragePath, "paul");

		private string CompanySummaryFile => Path.Combine (this.StorageFolder, "CompanySummary.json");

		private readonly Subject<INotification> notifications = new Subject<INotification> ();
		private readonly object storageLock = new object ();
	}
}
