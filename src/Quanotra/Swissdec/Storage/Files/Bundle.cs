/*
 * Builds and exposes the bundle level of a case's file store: each bundle holds at most one
 * message per MessageKind, and each message holds documents keyed by DocumentKind.
 * BundleState.Load groups flat document name infos by request key, then request index, then
 * message kind, into the private _StepInfo, _BundleInfo and _MessageInfo shapes, which the nested
 * Helpers turn into BundleState, MessageState and DocumentState objects. BundleState never changes
 * after construction: every mutator returns a new instance, or the same instance when nothing
 * changed, so callers detect change by reference. Bundle is the public view over one BundleState
 * and wraps its message states in Message objects on demand.
 */
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Quanotra.Swissdec.Storage.Files
{
	/// <summary>
	/// Read-only view over one BundleState; it never alters the state, and the parent case supplies
	/// Store and Drawer.
	/// </summary>
	public sealed class Bundle : IStoreBundle
	{
		private readonly IStoreCase parent;
		private readonly BundleState state;
		/// <summary>
		/// Message wrappers keyed by MessageId; it starts empty and is swapped atomically by
		/// GetMessage(MessageState), so it keeps one stored wrapper per id.
		/// </summary>
		private ImmutableDictionary<MessageId, Message> messages;

		internal Bundle(IStoreCase parent, BundleState state)
		{
			this.parent = parent;
			this.state = state;
			this.messages = ImmutableDictionary<MessageId, Message>.Empty;
		}

		public IStore Store => this.Case.Store;

		public IDrawer Drawer => this.Case.Drawer;

		public IStoreCase Case => this.parent;

		public BundleId Id => this.state.Id;

		public IMessage Request
		{
			get
			{
				// Null when the state holds no message of kind Request; otherwise the cached
				// wrapper is returned.
				var requestState = this.state.RequestState;

				if (requestState != null)
				{
					return this.GetMessage(requestState);
				}

				return null;
			}
		}

		public IMessage Response
		{
			get
			{
				var respponseState = this.state.ResponseState;

				if (respponseState != null)
				{
					return this.GetMessage(respponseState);
				}

				return null;
			}
		}

		/// <summary>
		/// Enumerated lazily in BundleState order, which sorts by MessageKind; each state goes
		/// through the wrapper cache.
		/// </summary>
		public IEnumerable<IMessage> Messages => this.state.Select(s => this.GetMessage(s));

		public IMessage GetMessage(MessageKind messageKind)
		{
			var messageState = this.state.GetMessageState(messageKind);

			if (messageState != null)
			{
				return this.GetMessage(messageState);
			}

			return null;
		}

		public IMessage GetMessage(MessageId messageId)
		{
			// Only the Kind part of the id is used for the lookup.
			return this.GetMessage(messageId.Kind);
		}

		public ServiceRequest LoadRequest()
		{
			// Returns null when there is no request XML document; exceptions from deserialization,
			// such as MessageTamperedException, reach the caller.
			return this.state.LoadRequest();
		}

		public ServiceResponse LoadResponse()
		{
			return this.state.LoadResponse();
		}

		#region IEnumerable<IMessage> Members

		public IEnumerator<IMessage> GetEnumerator()
		{
			return this.Messages.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}

		internal Message GetMessage(MessageState messageState)
		{
			// ImmutableInterlocked.GetOrAdd swaps the dictionary with compare-and-exchange, so
			// concurrent callers get the same stored wrapper even if the factory runs more than
			// once.
			return ImmutableInterlocked.GetOrAdd(ref this.messages, messageState.Id, _ => new Message(this, messageState));
		}

		private Bundle With(BundleState state = null)
		{
			// A null argument means keep the current state, and the same reference returns this;
			// any other state yields a new Bundle with an empty wrapper cache.
			if (state == null)
			{
				state = this.state;
			}

			if (state == this.state)
			{
				return this;
			}

			return new Bundle(this.Case, state);
		}
	}

	/// <summary>
	/// Immutable snapshot of one bundle: its BundleInfo plus message states keyed by MessageKind.
	/// </summary>
	internal class BundleState : IEnumerable<MessageState>
	{
		private readonly BundleInfo info;
		private readonly ImmutableDictionary<MessageKind, MessageState> messageStates;

		private static class Helpers
		{
			/// <summary>
			/// Yields only the non-null states, so a bundle may be built with just a request, just
			/// a response, or neither.
			/// </summary>
			public static IEnumerable<MessageState> ToEnumerable(MessageState requestState, MessageState responseState)
			{
				if (requestState != null)
				{
					yield return requestState;
				}

				if (responseState != null)
				{
					yield return responseState;
				}
			}

			public static ImmutableDictionary<MessageKind, MessageState> ToImmutable(IEnumerable<MessageState> messageStates)
			{
				// Keys each message state by its own Id.Kind, so the dictionary key and the
				// state's kind always agree.
				return ImmutableDictionary.CreateRange(messageStates.Select(s => new KeyValuePair<MessageKind, MessageState>(s.Id.Kind, s)));
			}

			public static ImmutableDictionary<RequestKey, ImmutableList<BundleState>> CreateStepStates(CaseId caseId, IEnumerable<_StepInfo> stepInfos)
			{
				var builder = ImmutableDictionary.CreateBuilder<RequestKey, ImmutableList<BundleState>>();

				foreach (var stepInfo in stepInfos)
				{
					// Keys come from a GroupBy and are therefore distinct, so the indexer never
					// overwrites an earlier step.
					builder[stepInfo.RequestKey] = CreateStepState(caseId, stepInfo);
				}

				return builder.ToImmutable();
			}

			public static ImmutableList<BundleState> CreateStepState(CaseId caseId, _StepInfo buildInfo)
			{
				var requestKey = buildInfo.RequestKey;
				var bundlesBuilder = ImmutableList.CreateBuilder<BundleState>();

				foreach (var bundleInfo in buildInfo.Bundles)
				{
					var bundleState = CreateBundleState(caseId, requestKey, bundleInfo);
					bundlesBuilder.Add(bundleState);
				}

				return bundlesBuilder.ToImmutable();
			}

			public static BundleState CreateBundleState(CaseId caseId, RequestKey requestKey, _BundleInfo buildInfo)
			{
				// The bundle id is made first because every message and document id built below
				// nests inside it.
				var bundleId = new BundleId(caseId, requestKey, buildInfo.Index);
				var messageStates = ImmutableDictionary.CreateBuilder<MessageKind, MessageState>();

				foreach (var messageInfo in buildInfo.Messages)
				{
					var messageState = CreateMessageState(bundleId, messageInfo);
					// Names are already grouped by message kind, so each kind is set once.
					messageStates[messageState.Id.Kind] = messageState;
				}

				return new BundleState(new BundleInfo(bundleId), messageStates.ToImmutable());
			}

			public static MessageState CreateMessageState(BundleId substepId, _MessageInfo buildInfo)
			{
				var messageId = new MessageId(substepId, buildInfo.Kind);
				var documentStates = ImmutableDictionary.CreateBuilder<DocumentKind, DocumentState>();

				foreach (var documentInfo in buildInfo.Documents)
				{
					var documentState = CreateDocumentState(messageId, documentInfo);
					documentStates[documentState.Id.Kind] = documentState;
				}

				return new MessageState(new MessageInfo(messageId), documentStates.ToImmutable());
			}

			public static DocumentState CreateDocumentState(MessageId messageId, DocumentNameInfo buildInfo)
			{
				return new DocumentState(new DocumentInfo(new DocumentId(messageId, buildInfo), buildInfo.Scheme));
			}
		}

		/// <summary>
		/// Returns one ordered list of bundle states per request key. The query is lazy: grouping
		/// and cancellation checks run only while Helpers.CreateStepStates enumerates it. The
		/// cancellation token is passed through ThrowIfCanceled on each step group and each bundle
		/// group.
		/// </summary>
		public static ImmutableDictionary<RequestKey, ImmutableList<BundleState>> Load(CaseId caseId, IEnumerable<DocumentNameInfo> documentNameInfos, System.Threading.CancellationToken cancellationToken)
		{
			var stepInfos = documentNameInfos
				.GroupBy(nameInfo => nameInfo.RequestKey)
				.Select(stepGroup => new _StepInfo(stepGroup.Key,
					stepGroup.ThrowIfCanceled(cancellationToken)
						.GroupBy(nameInfo => nameInfo.RequestIndex ?? 0)
						.Select(substepGroup => new _BundleInfo(substepGroup.Key == 0 ? new int?() : substepGroup.Key,
							substepGroup.ThrowIfCanceled(cancellationToken)
							.GroupBy(nameInfo => nameInfo.MessageKind)
							.Select(messageGroup => new _MessageInfo(messageGroup.Key,
								messageGroup))))));

			var stepStates = Helpers.CreateStepStates(caseId, stepInfos);

			return stepStates;
		}

		public static BundleState Create(CaseId caseId, RequestKey requestKey, int? requestIndex)
		{
			var bundleId = new BundleId(caseId, requestKey, requestIndex);

			// The bundle's location must exist before any message can be added under it.
			bundleId.Location.EnsureExists();

			return new BundleState(new BundleInfo(bundleId));
		}

		public BundleState(BundleInfo info)
			: this(info, ImmutableDictionary<MessageKind, MessageState>.Empty)
		{
		}

		public BundleState(BundleInfo info, MessageState requestState, MessageState responseState)
			: this(info, Helpers.ToImmutable(Helpers.ToEnumerable(requestState, responseState)))
		{
		}

		public BundleState(BundleInfo info, ImmutableDictionary<MessageKind, MessageState> messageStates)
		{
			this.info = info;
			this.messageStates = messageStates;
		}

		public BundleId Id => this.info.Id;

		public BundleInfo Info => this.info;

		public MessageState RequestState
		{
			get
			{
				return this.GetMessageState(MessageKind.Request);
			}
		}

		public MessageState ResponseState
		{
			get
			{
				return this.GetMessageState(MessageKind.Response);
			}
		}

		public MessageState GetMessageState(MessageKind messageKind)
		{
			MessageState messageState;
			messageStates.TryGetValue(messageKind, out messageState);
			return messageState;
		}

		/// <summary>
		/// Adds an empty message of the given kind if none exists; if one exists, it is returned
		/// through the out parameter and this instance is returned unchanged.
		/// </summary>
		public BundleState AddMessageState(out MessageState messageState, MessageKind messageKind)
		{
			messageState = GetMessageState(messageKind);

			if (messageState == null)
			{
				// MessageState.Create also ensures the message's location exists.
				messageState = MessageState.Create(this.Id, messageKind);

				return With(
					messageStates: this.messageStates.Add(messageKind, messageState));
			}
			else
			{
				return this;
			}
		}

		/// <summary>
		/// The removed state, or null when the kind was absent, comes back through the out
		/// parameter.
		/// </summary>
		public BundleState RemoveMessageState(out MessageState messageState, MessageKind messageKind)
		{
			messageState = GetMessageState(messageKind);

			if (messageState == null)
			{
				return this;
			}

			return With(
				messageStates: this.messageStates.Remove(messageKind));
		}

		/// <summary>
		/// Removes one document from one message. If the message is absent, both out values are
		/// null and this instance is returned.
		/// </summary>
		public BundleState RemoveDocumentState(out MessageState messageState, out DocumentState documentState, MessageKind messageKind, DocumentKind documentKind)
		{
			messageState = this.GetMessageState(messageKind);

			if (messageState == null)
			{
				documentState = null;
				return this;
			}

			// The out messageState now holds the message without the document, even if that
			// message is then dropped from the bundle below.
			messageState = messageState.RemoveDocumentState(out documentState, documentKind);

			// That might have removed the last document for this message
			// which makes the message obsolete.

			var isMessageObsolete = messageState.Count() == 0;

			if (isMessageObsolete)
			{
				return With(
					messageStates: this.messageStates.Remove(messageKind));
			}
			else
			{
				return With(
					messageStates: this.messageStates.SetItem(messageKind, messageState));
			}
		}

		public ServiceRequest LoadRequest()
		{
			// The request is deserialized from the full path of its XML document; a missing
			// request or missing XML document gives null.
			var xmlPath = this.RequestState?.XmlDocumentState?.Id.Location.FullName;

			if (xmlPath != null)
			{
				return ElmXmlTypeConverter.Instance.Deserialize<ServiceRequest>(xmlPath);
			}

			return null;
		}

		public ServiceResponse LoadResponse()
		{
			var xmlPath = this.ResponseState?.XmlDocumentState?.Id.Location.FullName;

			if (xmlPath != null)
			{
				return ElmXmlTypeConverter.Instance.Deserialize<ServiceResponse>(xmlPath);
			}

			return null;
		}

		/// <summary>
		/// Only MessageTamperedException is turned into null; every other exception still
		/// propagates.
		/// </summary>
		public ServiceRequest LoadRequestNoThrow()
		{
			try
			{
				return this.LoadRequest();
			}
			catch (MessageTamperedException)
			{
				return null;
			}
		}

		public ServiceResponse LoadResponseNoThrow()
		{
			try
			{
				return this.LoadResponse();
			}
			catch (MessageTamperedException)
			{
				return null;
			}
		}

		/// <summary>
		/// Runs a StateVisitor over this bundle and its messages and returns the rebuilt bundle
		/// through newStep. If VisitEnter returns false, nothing is visited and newStep stays this;
		/// the result is always VisitLeave's answer.
		/// </summary>
		public bool Accept(StateVisitor visitor, out BundleState newStep)
		{
			newStep = this;

			if (visitor.VisitEnter(this))
			{
				var newInfo = visitor.Visit(this.Info);

				// We need to preserver the ordering of messages, so we have
				// reproduce it in the builder...

				ImmutableDictionary<MessageKind, MessageState>.Builder builder = null;

				// Messages are visited in enumerator order, sorted by MessageKind.
				foreach (var messageState in this)
				{
					MessageState newMessageState;

					var wasAborted = !messageState.Accept(visitor, out newMessageState);

					// Reference comparison: the message With returns the same instance when
					// nothing changed, so only real changes create the builder.
					if (messageState != newMessageState)
					{
						if (builder == null)
						{
							builder = this.messageStates.ToBuilder();
						}

						builder[newMessageState.Id.Kind] = newMessageState;
					}

					// A message whose Accept returned false stops the loop, but its changes and
					// any changes already collected are still applied below.
					if (wasAborted)
					{
						break;
					}
				}

				if (builder == null)
				{
					newStep = this.With(info: newInfo);
				}
				else
				{
					newStep = this.With(info: newInfo, messageStates: builder.ToImmutable());
				}
			}

			return visitor.VisitLeave(this, newStep);
		}

		#region IEnumerable<MessageState> Members

		public IEnumerator<MessageState> GetEnumerator()
		{
			// Ordered by the MessageKind enum value, so enumeration order does not depend on
			// dictionary order.
			return this.messageStates.Values.OrderBy(x => x.Id.Kind).GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}

		/// <summary>
		/// Adds the message or replaces the one of the same kind.
		/// </summary>
		internal BundleState UpdateMessageState(MessageState messageState)
		{
			return With(
				messageStates: this.messageStates.SetItem(messageState.Id.Kind, messageState));
		}

		/// <summary>
		/// Null arguments mean keep the current value, so neither field can be cleared through
		/// here; returning this when both references match is what lets Accept and callers detect
		/// no change.
		/// </summary>
		private BundleState With(BundleInfo info = null, ImmutableDictionary<MessageKind, MessageState> messageStates = null)
		{
			var newInfo = info ?? this.info;
			var newMessageStates = messageStates ?? this.messageStates;

			if (newInfo == this.info && newMessageStates == this.messageStates)
			{
				return this;
			}

			return new BundleState(newInfo, newMessageStates);
		}

		#region _BundleInfo Structure

		/// <summary>
		/// Intermediate grouping shape used only by Load; Index is null for the bundle without a
		/// request index.
		/// </summary>
		private struct _BundleInfo
		{
			public _BundleInfo(int? index, IEnumerable<_MessageInfo> messages)
			{
				this.Index = index;
				this.Messages = messages;
			}

			public readonly int? Index;
			public readonly IEnumerable<_MessageInfo> Messages;
		}

		#endregion

		#region _MessageInfo Structure

		private struct _MessageInfo
		{
			public _MessageInfo(MessageKind kind, IEnumerable<DocumentNameInfo> documents)
			{
				this.Kind = kind;
				this.Documents = documents;
			}

			public readonly MessageKind Kind;
			public readonly IEnumerable<DocumentNameInfo> Documents;

		}

		#endregion

		#region _StepInfo Structure

		private struct _StepInfo
		{
			
			public _StepInfo(RequestKey requestKey, IEnumerable<_BundleInfo> bundles)
			{
				this.RequestKey = requestKey;
				this.Bundles = bundles;
				
			}

			
			public readonly RequestKey RequestKey;
			public readonly IEnumerable<_BundleInfo> Bundles;

		}

		#endregion
	}
}
