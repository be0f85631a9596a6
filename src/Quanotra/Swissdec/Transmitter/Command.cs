/*
 * Base for commands that run against an ICommandTarget and report everything by pushing events
 * onto that target's event bus. Execute runs the subclass's DoExecute and turns any thrown
 * exception into error events. The helpers build log, completion, error and client-release events,
 * and the release event comes last in each completion or error batch. ToEvents turns an observable
 * of results into batches of events, and CreateFile resolves user paths against the options'
 * working directory. Resources put into Disposable live until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Alririo;
using Alririo.Diagnostics;
using Alririo.IO;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Storage.Files;

namespace Quanotra.Swissdec.Transmitter
{
	public abstract class Command : Entity, ICommand
	{
		/// <summary>
		/// targetEntityId picks the CommandTarget whose EntityId must match for the command to run
		/// there; the second constructor takes the context from the options.
		/// </summary>
		public Command(ICommandOptions options, object context, Guid targetEntityId)
		{
			this.options        = options;
			this.context        = context;
			this.targetEntityId = targetEntityId;
		}

		public Command(ICommandOptions options, Guid id)
			: this (options, options.Context, id)
		{
		}

		public ICommandOptions Options
		{
			get
			{
				return this.options;
			}
		}

		public Guid TargetEntityId
		{
			get
			{
				return this.targetEntityId;
			}
		}

		public object Context
		{
			get
			{
				return this.context;
			}
		}

		public string Name
		{
			get
			{
				return this.options.CommandVerb;
			}
		}

		/// <summary>
		/// Any exception from DoExecute becomes a CommandErrorEvent followed by a
		/// ClientReleasedEvent on the target's bus; without this catch it would surface in the Do
		/// operator of CommandTarget.Listen and end that target's command subscription.
		/// </summary>
		public void Execute(ICommandTarget target)
		{
			try
			{
				this.DoExecute (target);
			}
			catch (Exception e)
			{
				this.RaiseError (target, e);
			}
		}

		/// <summary>
		/// Runs action once, when the first ICommandCompletedEvent with this command's EntityId
		/// appears on previousTarget's bus, after which FirstAsync ends the subscription. The base
		/// error events hold no completed event, so action does not run after a failure, and with
		/// the shown EventBus, which does not replay, this call must come before the completion is
		/// raised.
		/// </summary>
		public void ContinueWith(ICommandTarget previousTarget, Action action)
		{
			previousTarget
				.EventBus
				.OfType<ICommandCompletedEvent> ()
				.Where (evt => evt.CommandEntityId == this.EntityId)
				.FirstAsync ()
				.Subscribe (_ => action ());
		}

		/// <summary>
		/// Disposes what subclasses put into Disposable; a disposed CompositeDisposable disposes
		/// anything added later at once.
		/// </summary>
		public void Dispose()
		{
			TraceMT.WriteLine (">> " + this.GetType ().Name + ".Dispose()");
			this.disposable.Dispose ();
			TraceMT.WriteLine ("<< " + this.GetType ().Name + ".Dispose()");
		}


		public override string ToString()
		{
			return string.Format ("{0} - {1}", (this as ICommand).Name, base.ToString ());
		}


		protected abstract void DoExecute(ICommandTarget target);

		protected CompositeDisposable Disposable
		{
			get
			{
				return this.disposable;
			}
		}

		/// <summary>
		/// Turns each item of source into a batch of command-specific events, skipping empty
		/// batches, then emits one last batch: the error events if source fails, or
		/// completionEventsFactory's events if it ends. The returned observable only calls OnNext,
		/// and disposing its subscription unsubscribes from source.
		/// </summary>
		protected IObservable<IEnumerable<ICommandEvent>> ToEvents<T>(IObservable<T> source, Func<IEnumerable<ICommandEvent>> completionEventsFactory)
		{
			return Observable.Create<IEnumerable<ICommandEvent>> (observer =>
				source
					.Do (x =>
						{
							// ToArray evaluates a possibly lazy sequence once, so Any and OnNext
							// see the same event objects rather than two fresh sets.
							var buffer = this.CreateCommandSpecificEvents (x).ToArray ();

							if (buffer.Any ())
							{
								observer.OnNext (buffer);
							}
						})
					.WhenDone
					(
						e => observer.OnNext (this.CreateCommandErrorEvents (e)),
						() => observer.OnNext (completionEventsFactory ())
					)
					.Subscribe ()
			);
		}

		protected virtual IEnumerable<ICommandEvent> CreateCommandSpecificEvents<T>(T x)
		{
			return Enumerable.Empty<ICommandEvent> ();
		}

		protected virtual IEnumerable<ICommandEvent> CreateReleaseClientEvents()
		{
			yield return new ClientReleasedEvent (this);
		}

		/// <summary>
		/// Completion first and release last, so a client learns the outcome before it is released.
		/// </summary>
		protected virtual IEnumerable<ICommandEvent> CreateCommandCompletedEvents()
		{
			yield return new CommandCompletedEvent (this);
			yield return new ClientReleasedEvent (this);
		}

		protected virtual IEnumerable<ICommandEvent> CreateCommandErrorEvents(Exception e)
		{
			yield return new CommandErrorEvent (this, e);
			yield return new ClientReleasedEvent (this);
		}

		protected virtual IEnumerable<ICommandEvent> CreateCommandLogEvents(params string[] messages)
		{
			return this.CreateCommandLogEvents (messages.AsEnumerable ());
		}

		/// <summary>
		/// Select is lazy, so each enumeration creates new CommandLogEvent objects.
		/// </summary>
		protected virtual IEnumerable<ICommandEvent> CreateCommandLogEvents(IEnumerable<string> messages)
		{
			return messages.Select (message => new CommandLogEvent (this, message));
		}

		protected IEnumerable<ICommandEvent> CreateFileLocationEvents(string header, IStoreLeafLocation location)
		{
			if (location == null)
			{
				return Enumerable.Empty<ICommandEvent> ();
			}

			return this.CreateFilePathEvents (header, location.FullName);
		}

		/// <summary>
		/// A null or empty path gives no event; header "Output" with path "C:\out\a.json" gives the
		/// single log line: Output file path = "C:\out\a.json".
		/// </summary>
		protected IEnumerable<ICommandEvent> CreateFilePathEvents(string header, string path)
		{
			if (string.IsNullOrEmpty (path))
			{
				return Enumerable.Empty<ICommandEvent> ();
			}

			return this.CreateCommandLogEvents
				(
					string.Format ("{0} file path = \"{1}\"", header, path)
				);
		}

		protected IStoreLeafLocation CreateStoreFile(string filePath, string defaultDirectory = null, string defaultExtension = null)
		{
			var file = this.CreateFile (filePath, defaultDirectory, defaultExtension);

			return file == null
				? null
				: new StoreLeafLocation (file);
		}

		/// <summary>
		/// A null path means no file and returns null, and an empty one falls back to the directory
		/// from Options.EnsureDirectoryName(defaultDirectory). An existing directory gets a new
		/// indexed file named after the command verb. Any other path is resolved against
		/// CurrentWorkingDirectory and, when it has no extension, gets defaultExtension (.json
		/// unless one is given), so "report" becomes report.json.
		/// </summary>
		protected FileInfo CreateFile(string filePath, string defaultDirectory = null, string defaultExtension = null)
		{
			if (filePath == null)
			{
				return null;
			}

			defaultExtension = defaultExtension ?? ".json";

			if (filePath.Length == 0)
			{
				filePath = this.Options.EnsureDirectoryName (defaultDirectory);
			}

			if (Directory.Exists (filePath))
			{
				return new DirectoryInfo (DirectoryName.Normalize (filePath).GetFullPath (this.Options.CurrentWorkingDirectory))
					.CreateIndexedFile (this.Name, defaultExtension);
			}

			filePath = filePath.GetFullPath (this.Options.CurrentWorkingDirectory);
			var directory = new DirectoryInfo (Path.GetDirectoryName (filePath));

			// The extension is added after the directory was taken, so only the file name changes.
			if (string.IsNullOrEmpty (Path.GetExtension (filePath)))
			{
				filePath += defaultExtension;
			}

			return directory.CreateFileSafe (Path.GetFileName (filePath));
		}

		protected void ReleaseClient(ICommandTarget target)
		{
			this.RaiseEvent (target, this.CreateReleaseClientEvents ());
		}

		protected void RaiseCompleted(ICommandTarget target)
		{
			this.RaiseEvent (target, this.CreateCommandCompletedEvents ());
		}

		public void RaiseError(ICommandTarget target, Exception e)
		{
			this.RaiseEvent (target, this.CreateCommandErrorEvents (e));
		}

		protected void RaiseLogEvent(ICommandTarget target, params string[] messages)
		{
			this.RaiseLogEvent (target, messages.AsEnumerable ());
		}

		protected void RaiseLogEvent(ICommandTarget target, IEnumerable<string> messages)
		{
			this.RaiseEvent (target, this.CreateCommandLogEvents (messages));
		}

		protected void RaiseLogEvent(ICommandTarget target, string message, EventMessageKind messageKind)
		{
			this.RaiseEvent (target, new CommandLogEvent (this, message, messageKind));
		}

		/// <summary>
		/// Tells the client which configuration and version of the Swissdec services the command
		/// talks to.
		/// </summary>
		protected void RaiseConfigurationInfoEvents(ICommandTarget target, Configuration configuration, decimal version)
		{
			this.RaiseLogEvent (target, string.Format ("Configuration = {0}, version = {1}", configuration, version));
		}

		protected void RaiseLogConnectionState(ICommandTarget target, IConnectionState state)
		{
			this.RaiseLogEvent (target, state.ToString ());
		}

		/// <summary>
		/// A null exception raises nothing.
		/// </summary>
		protected void RaiseLogError(ICommandTarget target, Exception e)
		{
			if (e != null)
			{
				this.RaiseLogEvent (target, e.Message, EventMessageKind.Error);
			}
		}

		/// <summary>
		/// Every event a command raises ends up here and is pushed onto the target's bus after a
		/// trace line.
		/// </summary>
		protected void RaiseEvent(ICommandTarget target, IEvent evt)
		{
			TraceMT.WriteLine ("#### Command.RaiseEvent({0})", evt.ToStringInline (360));

			target.EventBus.OnNext (evt);
		}

		protected void RaiseEvent(ICommandTarget target, IEnumerable<IEvent> events)
		{
			events.ForEach (e => this.RaiseEvent (target, e));
		}


		readonly ICommandOptions			options;
		readonly object						context;
		readonly Guid						targetEntityId;
		/// <summary>
		/// Holds resources that a subclass ties to the command's lifetime through the Disposable
		/// property.
		/// </summary>
		readonly CompositeDisposable		disposable = new CompositeDisposable ();
	}
}
