/*
 * Implements revision 2 of the document naming, where names have no separators and no ticks. A
 * name is the step tag, an optional index, the message tag, an optional receiver alias and the
 * extension; the export request SOAP document takes a fixed eiv name instead. NextLocation gives
 * Export and Send fixed names. It numbers GetStatus and GetResult leaves between the step prefix
 * and a suffix built by the same Name builder. Rev2 keeps the base FixPiv, so its repair only
 * changes cases that contain Export documents.
 */
using System;
using System.Text;
using System.Linq;


namespace Quanotra.Swissdec.Storage
{
	public partial class DocumentScheme
	{
		public class Rev2 :
			DocumentScheme
		{
			public static Rev2						Instance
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
					return 2;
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
					// The index group takes any run of digits right after the step tag, and the
					// receiver group takes any characters up to a dot.
					return "^(?:(?<step>{0})(?<idx>\\d+)?(?<msg>{1})(?<rcv>[^\\.]+)?(?<doc>{2}))|(?<eiv>{3})$";
				}
			}

			protected override string				EivDocumentName
			{
				get
				{
					return "eiv.soap.xml";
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
				// Ticks are dropped because revision 2 names have no place for them.
				return Name (requestKind, messageKind, documentKind, specificReceiverId, requestIndex);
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
				switch (requestKind)
				{
					case RequestKind.Export:

						return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

					case RequestKind.Send:

						return parentLocation.CreateSubleaf (this.Name (requestKind, messageKind, documentKind));

					case RequestKind.GetStatus:

						// GetStatus files get the next free index between the step prefix and the
						// message/document suffix, for example step 3 followed by the suffix.
						return parentLocation.CreateIndexedSubleaf (out index, this.Prefix (requestKind), this.Suffix (messageKind, documentKind), false);

					case RequestKind.GetResult:

						// For example, index 2 gives step tag, 2, message tag, receiver alias,
						// extension.
						return parentLocation.CreateIndexedSubleaf (out index, this.Prefix (requestKind), this.Suffix (messageKind, documentKind, specificReceiverId), false);

					default:

						throw new NotImplementedException ();
				}
			}


			private string				Suffix
				(
					MessageKind			messageKind,
					DocumentKind		documentKind
				)
			{
				// A null request kind makes the builder skip both the step tag and the eiv check,
				// leaving only the part that follows the index.
				return Name (new StringBuilder (), null as RequestKind?, messageKind, documentKind, null, null).ToString ();
			}

			private string				Suffix
				(
					MessageKind			messageKind,
					DocumentKind		documentKind,
					StoreReceiverId		specificReceiverId
				)
			{
				return Name (new StringBuilder (), null as RequestKind?, messageKind, documentKind, specificReceiverId, null).ToString ();
			}


			private string				Name
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind
				)
			{
				return Name (new StringBuilder (), requestKind, messageKind, documentKind, null, null).ToString ();
			}

			private string				Name
				(
					RequestKind			requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind,
					StoreReceiverId		specificReceiverId,
					int?				requestIndex
				)
			{
				return Name (new StringBuilder (), requestKind, messageKind, documentKind, specificReceiverId, requestIndex).ToString ();
			}

			private StringBuilder		Name
				(
					StringBuilder		sb,
					RequestKind?		requestKind,
					MessageKind			messageKind,
					DocumentKind		documentKind,
					StoreReceiverId		specificReceiverId,
					int?				requestIndex
				)
			{
				// The eiv name applies only when a request kind is given, so building a suffix
				// never collapses into it.
				if (requestKind.HasValue && IsEivDocument (requestKind.Value, messageKind, documentKind))
				{
					sb.Append (this.EivDocumentName);
				}
				else
				{
					if (requestKind.HasValue)
					{
						sb.Append (Prefix (requestKind.Value));
					}

					if (requestIndex.HasValue)
					{
						sb.Append (requestIndex.Value);
					}

					sb.Append (Suffix (messageKind));

					if (specificReceiverId != null)
					{
						// Unlike Rev1, the receiver's Alias itself is written into the name.
						sb.Append (specificReceiverId.Alias);
					}

					sb.Append (Extension (documentKind));
				}

				return sb;
			}


			private static readonly Rev2 instance = new Rev2 ();
		}
	}
}
