/*
 * Implements revision 1 of the document naming. A name is the step tag, '_', the message tag,
 * optional receiver, index and tick segments each led by '_', and then the document extension; the
 * export request SOAP document is stored under a fixed eiv name instead. GetName and the Name
 * overloads compose such strings, and NextLocation asks the parent store node for a fixed, indexed
 * or time-stamped leaf depending on the kinds. FixPiv prunes superseded GetStatus and GetResult
 * documents from a case and deletes their leaves. One shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Alririo.Linq;
using Alririo.ComponentModel;


namespace Quanotra.Swissdec.Storage
{


	public partial class DocumentScheme
	{
		public class Rev1 :
			DocumentScheme
		{
			public static Rev1						Instance
			{
				get
				{
					return instance;
				}
			}


			public override int						Revision
			{
				get
				{
					return 1;
				}
			}


			public override string					ToString()
			{
				return GetType ().Name;
			}


			protected override string				DocumentNamePatternFormat
			{
				get
				{
					// Doubled braces survive string.Format as quantifiers: the index takes 1 to 10
					// digits and the ticks 11 or more, so digit count alone tells them apart. For
					// example, "_3" is an index and "_63700000000000" is ticks.
					return "^(?:(?<step>{0})(?:_(?<msg>{1}))(?:_(?<rcv>[a-z]+))?(?:_(?<idx>\\d{{1,10}}))?(?:_(?<ticks>\\d{{11,}}))?(?<doc>{2}))|(?<eiv>{3})$";
				}
			}

			protected override string				EivDocumentName
			{
				get
				{
					return "declaration.eiv";
				}
			}


			protected override StoreName			GetName
			(
				RequestKind							requestKind,
				MessageKind							messageKind,
				DocumentKind						documentKind,
				StoreReceiverId						specificReceiverId,
				int?								requestIndex,
				long?								documentTicks
			)
			{
				// Ticks are passed on for every handled kind; any other request kind throws
				// NotImplementedException.
				switch (requestKind)
				{
					case RequestKind.Export:
					case RequestKind.Send:
					case RequestKind.GetStatus:

						// Export, Send and GetStatus names leave out the receiver and index, and only
						// GetResult carries them.
						return Name (requestKind, messageKind, documentKind, documentTicks);

					case RequestKind.GetResult:

						return Name (requestKind, messageKind, documentKind, specificReceiverId, requestIndex, documentTicks);

					default:

						throw new NotImplementedException ();
				}
			}

			protected override IStoreLeafLocation	NextLocation
			(
				IStoreNodeLocation					parentLocation,
				RequestKind							requestKind,
				MessageKind							messageKind,
				DocumentKind						documentKind,
				StoreReceiverId						specificReceiverId,
				ref int								index,
				ref long							ticks
			)
			{
				// SOAP Send, GetStatus and GetResult documents get time-stamped leaves, whose
				// ticks come back through the ref parameter. Their non-SOAP Send and GetStatus
				// counterparts use a fixed name without index or ticks.
				if (documentKind == DocumentKind.Soap)
				{
					switch (requestKind)
					{
						case RequestKind.Export:

							// For a Request message this resolves to the eiv name through Name.
							return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

						case RequestKind.Send:

							return parentLocation.CreateTimeStampedSubleaf (out ticks, this.Prefix (requestKind, messageKind), this.Extension (documentKind));

						case RequestKind.GetStatus:

							return parentLocation.CreateTimeStampedSubleaf (out ticks, this.Prefix (requestKind, messageKind), this.Extension (documentKind));

						case RequestKind.GetResult:

							return CreateGetResultSoapSubleaf (parentLocation, this.Prefix (requestKind, messageKind, specificReceiverId), this.Extension (documentKind), out index, out ticks);

						default:

							throw new NotImplementedException ();
					}
				}
				else
				{
					switch (requestKind)
					{
						case RequestKind.Export:

							return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

						case RequestKind.Send:

							return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

						case RequestKind.GetStatus:

							return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

						case RequestKind.GetResult:

							// Non-SOAP GetResult leaves are numbered by CreateIndexedSubleaf,
							// which reports the number through index; ticks stay 0.
							return parentLocation.CreateIndexedSubleaf (out index, this.Prefix (requestKind, messageKind, specificReceiverId), this.Extension (documentKind), false);

						default:

							throw new NotImplementedException ();
					}
				}
			}

			protected override IEnumerable<DocumentNameInfo>	FixPiv
			(
				IStoreNodeLocation								caseLocation,
				IEnumerable<DocumentNameInfo>					documentNameInfos
			)
			{
				// Both collectors read the original list, so neither sees the other's picks, and
				// nothing is deleted until both have run.
				var toRemove = new List<DocumentNameInfo> ();

				FixPivGetStatus (documentNameInfos, toRemove);
				FixPivGetResult (documentNameInfos, toRemove);

				if (toRemove.Any ())
				{
					// Leaves are deleted before the list is filtered, and an exception from Delete
					// propagates and stops the remaining deletions.
					toRemove.ForEach (name => caseLocation.GetSubleaf (name.DocumentName).Delete ());
					
					// Except relies on DocumentNameInfo equality to drop the removed infos.
					// Remaining infos of a multiple request kind go through With with 1 in its
					// second position, and only when something was removed.
					documentNameInfos = documentNameInfos
							.Except (toRemove)
							.Select (nameInfo => nameInfo.RequestKind.IsMultiple () ? nameInfo.With (null, 1, null, null) : nameInfo);
				}

				// ToArraySlim materializes the lazy query, so callers and later repairs do not
				// rerun it.
				return documentNameInfos.ToArraySlim ();
			}


			private static void	FixPivGetStatus
			(
				IEnumerable<DocumentNameInfo>	documentNameInfos,
				List<DocumentNameInfo>			toRemove
			)
			{
				// For each GetStatus request key and each message kind, the SOAP files are ordered
				// by index, then by ticks, then 1. All but the last are marked for removal, so
				// only the newest exchange is kept.
				var findOldGetStatusSoapRequestFiles =
					from requestGroup in documentNameInfos.Where (nameInfo => nameInfo.RequestKind == RequestKind.GetStatus).OrderBy (nameInfo => nameInfo.RequestKey).GroupBy (nameInfo => nameInfo.RequestKey)
					select new
					{
						Key = requestGroup.Key,
						SoapMessageGroup =
							from soapMessageGroup in requestGroup.Where (nameInfo => nameInfo.DocumentKind == DocumentKind.Soap).GroupBy (nameInfo => nameInfo.MessageKind)
							select
								from nameInfo in soapMessageGroup
								let requestIndex = nameInfo.RequestIndex ?? nameInfo.DocumentTicks ?? 1L
								orderby requestIndex
								select nameInfo,
					};

				foreach (var x in findOldGetStatusSoapRequestFiles)
				{
					foreach (var g in x.SoapMessageGroup)
					{
						toRemove.AddRange (g.SkipLast (1));
					}
				}
			}

			private static void FixPivGetResult
			(
				IEnumerable<DocumentNameInfo>	documentNameInfos,
				List<DocumentNameInfo>			toRemove
			)
			{
				// OrderBy before GroupBy makes the groups come out in ascending RequestKey order.
				// SkipLast(1) below then keeps only the group with the highest key and removes
				// every other GetResult group whole, so keys A, B and C remove all of A and B. The
				// inner ordering does not change what is removed.
				var findIndexedGroups =
					from requestGroup in documentNameInfos.Where (nameInfo => nameInfo.RequestKind == RequestKind.GetResult).OrderBy (nameInfo => nameInfo.RequestKey).GroupBy (nameInfo => nameInfo.RequestKey)
					select new
					{
						Key = requestGroup.Key,
						IndexedGroup =
							from nameInfo in requestGroup
							let requestIndex = nameInfo.RequestIndex ?? 1
							orderby requestIndex
							select nameInfo,
					};

				toRemove.AddRange (findIndexedGroups.SkipLast (1).SelectMany (x => x.IndexedGroup));
			}


			/// <summary>
			/// Derives a missing index for multiple request kinds from sibling SOAP documents of
			/// the same message kind. An XML document gets their count; a SOAP document gets its
			/// 1-based position by ticks, or 0 if it is not among them. For example, SOAP ticks 10,
			/// 20 and 30 with a source at 20 give 2. A present index is returned as is, and other
			/// document kinds throw.
			/// </summary>
			private static int? FixStepIndex(DocumentNameInfo sourceDoc, IEnumerable<DocumentNameInfo> stepDocs)
			{
				if (!sourceDoc.RequestIndex.HasValue && sourceDoc.RequestKind.IsMultiple ())
				{
					var previousIndexes = stepDocs.Where (x => x.MessageKind == sourceDoc.MessageKind).Where (x => x.DocumentKind == DocumentKind.Soap);

					if (sourceDoc.DocumentKind == DocumentKind.Xml)
					{
						return previousIndexes.Count ();
					}
					else if (sourceDoc.DocumentKind == DocumentKind.Soap)
					{
						var sourceIndex = previousIndexes.OrderBy (x => x.DocumentTicks).IndexOf (sourceDoc);
						return (sourceIndex >= 0) ? sourceIndex + 1 : 0;
					}
					else
					{
						throw new NotImplementedException ();
					}
				}
				else
				{
					return sourceDoc.RequestIndex;
				}
			}


			private static IStoreLeafLocation CreateGetResultSoapSubleaf
			(
				IStoreNodeLocation		parentLocation,
				string					prefix,
				string					extension,
				out int					index,
				out long				ticks
			)
			{
				// With existing SOAP indexes 1 and 2 the new index is 3. With no SOAP but an XML
				// at index 2, the SOAP reuses 2 and pairs with that XML. With neither, it stays 1.
				index = 1;
				
				var indexes = parentLocation.ExtractSubleafIndexes (prefix, DocumentScheme.Rev1.soapExtensionPattern, true);

				if (indexes.Any ())
				{
					index = indexes.Max () + 1;
				}
				else
				{
					indexes = parentLocation.ExtractSubleafIndexes (prefix, DocumentScheme.Rev1.xmlExtensionPattern, true);

					if (indexes.Any ())
					{
						index = indexes.Max ();
					}
				}

				// The trailing '_' separates the index from the ticks that the leaf creation adds,
				// giving prefix, index, '_', ticks, extension, which the pattern's idx and ticks
				// groups read back.
				return parentLocation.CreateTimeStampedSubleaf (out ticks, prefix + index + "_", extension);
			}


			/// <summary>
			/// Only the presence of an id matters here: a non-null id adds '_' and the fixed
			/// segment, and the id's own value is not written.
			/// </summary>
			private static void AppendReceiverId(StringBuilder sb, StoreReceiverId specificReceiverId)
			{
				if (specificReceiverId != null)
				{
					sb.Append ('_');
					sb.Append ("LPP");
				}
			}

			private static void AppendStepIndex
			(
				StringBuilder			sb,
				int?					requestIndex
			)
			{
				if (requestIndex.HasValue)
				{
					sb.Append ('_');
					sb.Append (requestIndex.Value);
				}
			}

			private static void AppendDocumentTicks
			(
				StringBuilder			sb,
				long?					ticks
			)
			{
				if (ticks.HasValue)
				{
					sb.Append ('_');
					sb.Append (ticks.Value);
				}
			}


			private string				Prefix
				(
					RequestKind			requestKind,
					MessageKind			messageKind
				)
			{
				return Prefix (new StringBuilder (), requestKind, messageKind, null).ToString ();
			}

			private string				Prefix
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					StoreReceiverId		specificReceiverId
				)
			{
				return Prefix (new StringBuilder (), requestKind, messageKind, specificReceiverId).ToString ();
			}

			/// <summary>
			/// The prefix ends with '_', so leaf creation can append the index or ticks directly.
			/// </summary>
			private StringBuilder		Prefix
				(
					StringBuilder		sb,
					RequestKind			requestKind,
					MessageKind			messageKind,
					StoreReceiverId		specificReceiverId
				)
			{
				sb.Append (Prefix (requestKind));
				sb.Append ('_');
				sb.Append (Suffix (messageKind));

				AppendReceiverId (sb, specificReceiverId);

				sb.Append ('_');

				return sb;
			}


			private string				Name
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind
				)
			{
				return Name (new StringBuilder (), requestKind, messageKind, documentKind, null, null, null).ToString ();
			}

			private string				Name
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind,
					long?				ticks
				)
			{
				return Name (new StringBuilder (), requestKind, messageKind, documentKind, null, null, ticks).ToString ();
			}

			private string				Name
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind,
					StoreReceiverId		specificReceiverId,
					int?				requestIndex,
					long?				ticks
				)
			{
				return Name (new StringBuilder (), requestKind, messageKind, documentKind, null, requestIndex, ticks).ToString ();
			}

			private StringBuilder		Name
				(
					StringBuilder		sb,
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind,
					StoreReceiverId		specificReceiverId,
					int?				requestIndex,
					long?				ticks
				)
			{
				// For example, Send, Request and SOAP with ticks 123 build step tag, '_', message
				// tag, "_123", extension. The export request SOAP triple ignores every segment and
				// yields EivDocumentName.
				if (IsEivDocument (requestKind, messageKind, documentKind))
				{
					sb.Append (EivDocumentName);
				}
				else
				{
					sb.Append (Prefix (requestKind));
					sb.Append ('_');
					sb.Append (Suffix (messageKind));

					AppendReceiverId (sb, specificReceiverId);
					AppendStepIndex (sb, requestIndex);
					AppendDocumentTicks (sb, ticks);

					sb.Append (Extension (documentKind));
				}

				return sb;
			}


			/// <summary>
			/// A constant copy of Revision lets the static initializers below look up tags without
			/// an instance.
			/// </summary>
			private const int					revision = 1;

			/// <summary>
			/// The lazy ".*?" lets the SOAP index lookup pass over the tick segment between index
			/// and extension in SOAP GetResult names; XML names carry no such segment.
			/// </summary>
			private static readonly string soapExtensionPattern = ".*?" + Regex.Escape (RTag.Name (DocumentKind.Soap, Rev1.revision).LocalName);
			private static readonly string xmlExtensionPattern = Regex.Escape (RTag.Name (DocumentKind.Xml, Rev1.revision).LocalName);
			/// <summary>
			/// Static initializers run in textual order, so both patterns are set before the
			/// instance is created.
			/// </summary>
			private static readonly Rev1 instance = new Rev1 ();
		}
	}
}
