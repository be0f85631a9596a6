/*
 * Maps store document names to DocumentNameInfo and back, and hands the revision-specific naming
 * to the nested Rev1 and Rev2 schemes. The static Parse picks, for each name, the first scheme
 * whose regular expression matches and lets that scheme decode the groups. It then runs each
 * involved scheme's Repair over the whole result in ascending revision order. Instances build new
 * names through GetName and NextLocation, which the subclasses implement, and share the
 * Revision-dependent tag lookups Extension, Prefix and Suffix. The scheme list order, Rev2 before
 * Rev1, decides both the default scheme and which scheme wins when a name fits both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Alririo.Linq;
using Alririo.ComponentModel;


namespace Quanotra.Swissdec.Storage
{
	public abstract partial class DocumentScheme : IDocumentScheme
	{
		/// <summary>
		/// Returns Rev2, because Schemes yields it first.
		/// </summary>
		public static IDocumentScheme		Default
		{
			get
			{
				return Schemes.First ();
			}
		}
		/// <summary>
		/// With a revision given, Single throws InvalidOperationException when no scheme has it
		/// (for example revision 3). Without one, the default scheme is returned.
		/// </summary>
		public static IDocumentScheme		GetScheme
			(
				int? revision = null
			)
		{
			if (revision.HasValue)
			{
				return Schemes.Where (s => s.Revision == revision.Value).Single ();
			}

			return DocumentScheme.Default;
		}
		/// <summary>
		/// Schemes are tried in list order, so a name that both patterns accept is credited to
		/// Rev2. Returns null when none matches, and Parse uses that null to drop the name.
		/// </summary>
		public static IDocumentScheme		BestMatchFor
			(
				string						name
			)
		{
			return Schemes.FirstOrDefault (scheme => scheme.Matches (name));
		}
		public static IEnumerable<DocumentNameInfo> Parse
			(
				IStoreNodeLocation			caseLocation,
				IEnumerable<string>			documentNames,
				CancellationToken			cancellationToken
			)
		{
			// Names that no scheme matches are skipped rather than failing. ToArray fixes the
			// parsed list once, so the repairs below, which may delete files, work on one
			// snapshot.
			IEnumerable<DocumentNameInfo> infos =
				documentNames
					.ThrowIfCanceled (cancellationToken)
					.Select (name => new
						{
							name = name,
							scheme = BestMatchFor (name)
						})
					.Where (a => a.scheme != null)
					.Select (a => a.scheme.Parse (a.name))
					.ToArray ();

			// The source of this query is read before ForEach starts, and OrderBy buffers it, so
			// reassigning infos inside the lambda does not change which schemes run. Each scheme
			// gets the full list, including infos of the other revision, as left by the previous
			// scheme. With Rev1 and Rev2 names mixed, Rev1 repairs first and Rev2 repairs Rev1's
			// output. An empty input returns an empty array with no repair run.
			infos
				.Select (info => info.Scheme)
				.Distinct ()
				.OrderBy (scheme => scheme.Revision)
				.Cast<DocumentScheme> ()
				.ForEach (scheme => infos = scheme.Repair (caseLocation, infos));

			return infos;
		}


		public bool Matches
			(
				string						name
			)
		{
			return this.GetMatch (name).Success;
		}
		public DocumentNameInfo Parse
			(
				string						name
			)
		{
			var match = this.GetMatch (name);

			if (match.Success)
			{
				// Groups that took no part in the match yield an empty Value, which the helpers
				// below turn into null.
				var requestKind		= match.Groups["step"].Value;
				var receiverId		= match.Groups["rcv"].Value;
				var requestIndex	= match.Groups["idx"].Value;
				var messageKind		= match.Groups["msg"].Value;
				var ticks			= match.Groups["ticks"].Value;
				var documentKind	= match.Groups["doc"].Value;
				var eiv				= match.Groups["eiv"].Value;

				// An empty step group means the name matched only the eiv alternative, which
				// always maps to an Export SOAP request with no receiver, index or ticks.
				if (string.IsNullOrEmpty (requestKind))
				{
					return DocumentNameInfo.Create (this, RequestKind.Export, MessageKind.Request, DocumentKind.Soap, null, null, null, name);
				}
				else
				{
					// Each kind lookup throws ArgumentOutOfRangeException if the matched text has
					// no tag for this revision.
					return DocumentNameInfo.Create (this, ParseStepKind (requestKind), ParseMessageKind (messageKind), ParseDocumentKind (documentKind), ParseReceiverId (receiverId), ParseInt (requestIndex), ParseLong (ticks), name);
				}
			}

			// Reached only when the name does not fit this scheme; the static Parse filters such
			// names out beforehand.
			return null;
		}
		public DocumentNameInfo FromName
			(
				DocumentNameInfo			originalNameInfo
			)
		{
			// This scheme regenerates the name from the info's fields, so an info can be renamed
			// to this revision's convention. Only the new name is passed to With.
			var newName = this.GetName (originalNameInfo.RequestKind, originalNameInfo.MessageKind, originalNameInfo.DocumentKind, originalNameInfo.StoreReceiverId, originalNameInfo.RequestIndex, originalNameInfo.DocumentTicks);
			return originalNameInfo.With (null, null, null, newName);
		}
		public DocumentNameInfo NextName
			(
				IStoreNodeLocation			parentLocation,
				DocumentNameInfo			nameInfoTemplate
			)
		{
			var requestKind		= nameInfoTemplate.RequestKind;
			var receiverId		= nameInfoTemplate.StoreReceiverId;

			var messageKind		= nameInfoTemplate.MessageKind;
			var documentKind	= nameInfoTemplate.DocumentKind;

			// Zero means "not assigned". NextLocation writes these only for kinds it numbers or
			// time-stamps, and a value left at 0 becomes null below. For example, a Rev2 GetStatus
			// leaf created as index 3 yields RequestIndex 3 and null ticks.
			var requestIndex = 0;
			var ticks = 0L;

			var newLocation = this.NextLocation (parentLocation, requestKind, messageKind, documentKind, receiverId, ref requestIndex, ref ticks);

			var newRequestIndex		= (requestIndex == 0) ? (int?)null : requestIndex;
			var newTicks			= (ticks == 0) ? (long?) null : ticks;

			return nameInfoTemplate.Set (newRequestIndex, newTicks, newLocation.Name);
		}


		/// <summary>
		/// Rev1 and Rev2 override this with the bare type name.
		/// </summary>
		public override string ToString()
		{
			return string.Format ("{0}(rev{1})", this.GetType ().Name, this.Revision);
		}


		public abstract int					Revision
		{
			get;
		}


		/// <summary>
		/// A composite format whose placeholders 0 to 3 receive the request, message and document
		/// kind alternations and the escaped eiv name, as filled in by DocumentNamePattern.
		/// </summary>
		protected abstract string			DocumentNamePatternFormat
		{
			get;
		}

		protected abstract string			EivDocumentName
		{
			get;
		}

		/// <summary>
		/// Each of these three returns the tag local name of the kind for this Revision, used as a
		/// piece of composed names.
		/// </summary>
		protected string					Extension(DocumentKind documentKind)
		{
			return RTag.Name (documentKind, this.Revision).LocalName;
		}

		protected string					Prefix(RequestKind requestKind)
		{
			return RTag.Name (requestKind, this.Revision).LocalName;
		}

		protected string					Suffix(MessageKind messageKind)
		{
			return RTag.Name (messageKind, this.Revision).LocalName;
		}

		protected abstract StoreName		GetName
		(
			RequestKind						requestKind,
			MessageKind						messageKind,
			DocumentKind					documentKind,
			StoreReceiverId					specificReceiverId,
			int?							requestIndex,
			long?							documentTicks
		);

		protected abstract IStoreLeafLocation NextLocation
		(
			IStoreNodeLocation				parentLocation,
			RequestKind						requestKind,
			MessageKind						messageKind,
			DocumentKind					documentKind,
			StoreReceiverId					specificReceiverId,
			ref int							requestIndex,
			ref long						documentTicks
		);

		/// <summary>
		/// Per-revision repair that Repair runs when no Export document is present. The base
		/// returns the list unchanged; Rev1 overrides it.
		/// </summary>
		protected virtual IEnumerable<DocumentNameInfo> FixPiv
			(
				IStoreNodeLocation			caseLocation,
				IEnumerable<DocumentNameInfo> documentNameInfos
			)
		{
			return documentNameInfos;
		}


		/// <summary>
		/// The order matters: First takes the default from it, and FirstOrDefault in BestMatchFor
		/// takes the match precedence.
		/// </summary>
		private static IEnumerable<IDocumentScheme>	Schemes
		{
			get
			{
				yield return Rev2.Instance;
				yield return Rev1.Instance;
			}
		}


		/// <summary>
		/// The export request SOAP triple is the one document written under EivDocumentName instead
		/// of a composed name.
		/// </summary>
		private static bool					IsEivDocument(RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind)
		{
			return requestKind == RequestKind.Export && messageKind == MessageKind.Request && documentKind == DocumentKind.Soap;
		}

		private static bool					IsExportDocument(DocumentNameInfo info)
		{
			return info.RequestKind == RequestKind.Export;
		}

		private static IEnumerable<DocumentNameInfo>	FixEiv(IEnumerable<DocumentNameInfo> documentNameInfos)
		{
			// If a store mixes export (Export) names with other kinds, every name is relabelled
			// Export so that the case is treated as an export.
			if (documentNameInfos.All (info => info.RequestKind == RequestKind.Export) == false)
			{
				return
					documentNameInfos
						.Select (info => info.With (RequestKind.Export, null, null, null))
						.ToArray ();
			}
			else
			{
				return documentNameInfos;
			}
		}


		/// <summary>
		/// int.Parse and long.Parse throw OverflowException on digit runs the patterns allow but
		/// the type cannot hold, for example a Rev1 index of 9999999999.
		/// </summary>
		private static int?					ParseInt(string snum)
		{
			if (!string.IsNullOrEmpty (snum))
			{
				return int.Parse (snum);
			}
			return null;
		}
		private static long?				ParseLong(string snum)
		{
			if (!string.IsNullOrEmpty (snum))
			{
				return long.Parse (snum);
			}
			return null;
		}


		/// <summary>
		/// The pattern is rebuilt from the tags on every access, so each GetMatch formats it
		/// afresh.
		/// </summary>
		private string						DocumentNamePattern
		{
			get
			{
				return string.Format
				(
					this.DocumentNamePatternFormat,
					this.GetElementKindPattern<RequestKind> (),
					this.GetElementKindPattern<MessageKind> (),
					this.GetElementKindPattern<DocumentKind> (),
					Regex.Escape (this.EivDocumentName)
				);
			}
		}

		private string						GetElementKindPattern<TEnum>()
			where TEnum : struct
		{
			// Escaped local names are joined with a bar, so three tags a, b and c become a|b|c
			// inside the named group.
			return string.Join ("|", RTag.Names<TEnum> (this.Revision).Select (x => Regex.Escape (x.LocalName)));
		}

		private Match						GetMatch
		(
			string							name
		)
		{
			// IgnoreCase lets names match in any letter case; the Parse helpers lower-case the
			// captured text before the tag lookup.
			return Regex.Match (name, this.DocumentNamePattern, RegexOptions.IgnoreCase);
		}

		private RequestKind					ParseStepKind(string requestKind)
		{
			requestKind = requestKind.ToLower ();

			// TagOrDefault yields a null tag for text this revision does not know, and that text
			// is rejected rather than mapped to a default kind.
			var stepKind = RTag.TagOrDefault<RequestKind> (TagName.Get (requestKind), this.Revision);

			if (stepKind.IsNull)
			{
				throw new ArgumentOutOfRangeException ("requestKind");
			}

			return stepKind;
		}
		private MessageKind			ParseMessageKind(string messageKind)
		{
			messageKind = messageKind.ToLower ();

			var extension = RTag.TagOrDefault<MessageKind> (TagName.Get (messageKind), this.Revision);

			if (extension.IsNull)
			{
				throw new ArgumentOutOfRangeException ("messageKind");
			}

			return extension;
		}
		private DocumentKind				ParseDocumentKind(string documentKind)
		{
			documentKind = documentKind.ToLower ();

			var extension = RTag.TagOrDefault<DocumentKind> (TagName.Get (documentKind), this.Revision);

			if (extension.IsNull)
			{
				throw new ArgumentOutOfRangeException ("documentKind");
			}

			return extension;
		}
		/// <summary>
		/// An empty rcv group means no specific receiver.
		/// </summary>
		private StoreReceiverId				ParseReceiverId(string value)
		{
			if (!string.IsNullOrEmpty (value))
			{
				return StoreReceiverId.Parse (value);
			}
			return null;
		}


		private IEnumerable<DocumentNameInfo>	Repair
			(
				IStoreNodeLocation			caseLocation,
				IEnumerable<DocumentNameInfo> documentNameInfos
			)
		{
			// A single Export document marks the whole case as an export, and then the
			// per-revision request repair is skipped.
			if (documentNameInfos.Any (IsExportDocument))
			{
				return FixEiv (documentNameInfos);
			}
			else
			{
				return this.FixPiv (caseLocation, documentNameInfos);
			}
		}
	}
}
