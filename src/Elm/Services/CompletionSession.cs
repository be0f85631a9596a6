using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Elm.Services
{
	/// <summary>
	/// Represents a <see cref="CompletionSession"/>.
	/// </summary>
	public class CompletionSession : ICompletionSession
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CompletionSession"/> class.
		/// </summary>
		/// <param name="url">The session url.</param>
		/// <param name="maxDuration">The maximum duration <see cref="TimeSpan"/>.</param>
		/// <param name="browser">The web browser callback.</param>
		public CompletionSession(String url, TimeSpan? maxDuration, Action<String> browser = null)
		{
			// A null duration means the Idle and Active streams never time out.
			this.Url = url;
			this.MaxDuration = maxDuration;

			this.browser = browser ?? this.DefaultBrowser;
		}

		#endregion

		#region ICompletionSession Members

		/// <inherits/>
		public String Url
		{
			get;
		}

		/// <inherits/>
		public TimeSpan? MaxDuration
		{
			get;
		}

		/// <inherits/>
		public IObservable<ICompletionSession> Idle => (!this.MaxDuration.HasValue
				? this.idle.AsObservable()
				: this.idle.Timeout(this.MaxDuration.Value.DebugAware())
			).Trace(this.InstanceName + ".Idle");

		/// <inherits/>
		public IObservable<ICompletionSession> Active => (!this.MaxDuration.HasValue
				? this.active.AsObservable()
				: this.active.Timeout(this.MaxDuration.Value.DebugAware())
			).Trace(this.InstanceName + ".Active");

		/// <inherits/>
		public IObservable<ICompletionSession> RunAsync()
		{
			using (TraceMT.Method(this.InstanceName, "RunAsync"))
			{
				// This assumes that the browser call does not block otherwise
				// we have to execute it within a TaskEx.WaitObservable call!

				this.idle.OnCompleted();
				this.active.OnNext(this);
				this.browser(this.Url);

				// The caller gets Active, which ends when NotifyCompleted or Dispose is called.
				return this.Active.StartWith(this);
			}
		}


		/// <inherits/>
		public void NotifyCompleted()
		{
			this.active.OnCompleted();
		}

		#endregion

		#region Object Members

		public override String ToString()
		{
			return this.Url;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			using (TraceMT.Method(this.InstanceName, nameof(RunAsync)))
			{
				// Both subjects are completed before being disposed so current subscribers get
				// OnCompleted rather than a dispose error.
				this.idle.OnCompleted();
				this.active.OnCompleted();

				this.idle.Dispose();
				this.active.Dispose();
			}
		}

		#endregion

		#region Private Members

		private String InstanceName => $"{nameof(CompletionSession)}[{this}]";

		/// <summary>
		/// Opens the URL through the operating system, which on this platform is expected to start
		/// the default browser.
		/// </summary>
		private Action<String> DefaultBrowser => url => System.Diagnostics.Process.Start(url);

		#endregion

		private readonly Action<String> browser;
		private readonly Subject<ICompletionSession> idle = new Subject<ICompletionSession>();
		private readonly Subject<ICompletionSession> active = new Subject<ICompletionSession>();
	}
}
