/*
 * Pairs a receiver identifier with an optional predecessor case and formats the pair as text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Model
{
	public class ReceiverPredecessor
	{
		public ReceiverPredecessor(ReceiverId receiverId, Case predecessor)
		{
			this.ReceiverId = receiverId;
			this.Predecessor = predecessor;
		}

		public override string ToString()
		{
			return string.Join(" <- ", this.ToStringAtoms);
		}

		private IEnumerable<string> ToStringAtoms
		{
			get
			{
				yield return ReceiverId.ToString();
				// A null predecessor yields only the receiver text, with no trailing " <- "
				// separator.
				if (Predecessor != null)
				{
					yield return Predecessor.ToString();
				}
			}
		}

		public ReceiverId ReceiverId { get; }
		
		public Case Predecessor { get; }
	}
}
