using System;
using Alririo;

namespace Elm
{
	/// <summary>
	/// Loose treats an empty instance name as a wildcard within the same domain. Strict requires
	/// the instance names to be equal, ignoring case.
	/// </summary>
	public class ReceiverIdComparer
	{
		public static IReceiverIdComparer Get(bool strict)
		{
			return strict ? ReceiverIdComparer.Strict : ReceiverIdComparer.Loose;
		}


		class LooseComparer : IReceiverIdComparer
		{
            public int GetHashCode(ReceiverId source)
			{
				if (source is null)
				{
					return 0;
				}

				// Loose-equal receivers with and without an instance must collide, so every id
				// hashes by domain alone.
				return source.DomainId.GetHashCode ();
			}

			public bool Equals(ReceiverId x, ReceiverId y)
			{
				if (ReferenceEquals(x, y))
				{
					return true;
				}

				// Once the reference check has passed, a single null is never equal to anything.
				if ((x is null) || (y is null))
				{
					return false;
				}

				//	L'égalité exige absolument que les domaines concordent.

				if (x.DomainId != y.DomainId)
				{
					return false;
				}

				//	L'égalité se joue à partir de là en fonction des noms d'instance
				//	(s'il y en a). Si les deux noms d'instance sont spécifiés mais
				//	sont différents, alors l'égalité n'est pas requise. Si ce n'est
				//	pas le cas, on admet une égalité.

				if (!string.IsNullOrEmpty(x.InstanceName) && !string.IsNullOrEmpty(y.InstanceName) && !StringComparer.InvariantCultureIgnoreCase.Equals(x.InstanceName, y.InstanceName))
				{
					return false;
				}

				//	Ils sont identiques sur tous les plans (au degré de qualité de l'analyse
				//	qu'ils spécifient, en tout cas) et nulle incompatibilité n'a été levée.
				//	On admet qu'ils sont équivalents.

				return true;
			}


			public int Compare(ReceiverId x, ReceiverId y)
			{
				//	Par cette méthode, on peut trier une liste de noms de Receiver.
				//	On tente de comparer d'abord les domaines, car la discrimination
				//	maximale entre de multiples receivers vient de leur domaine. Ensuite,
				//	lorsque les domaines sont identiques, on se base sur les noms d'instance,
				//	s'il y en a.

				if (ReferenceEquals(x, y))
				{
					return 0;
				}

				// Nulls sort first.
				if (x is null)
				{
					return -1;
				}

				if (y is null)
				{
					return +1;
				}

				int diff = x.DomainId.CompareTo(y.DomainId);

				// Within a domain, the ids order by instance name, with an empty name first, so the
				// order stays transitive.
				if (diff == 0)
				{
					return StringComparer.InvariantCultureIgnoreCase.Compare(x.InstanceName ?? string.Empty, y.InstanceName ?? string.Empty);
				}

				return diff;
			}


			public LooseComparer()
			{
			}
		}


		class StrictComparer : IReceiverIdComparer
		{
			/// <summary>
			/// Uses the loose hash, which is consistent here because strict-equal receivers are
			/// always loose-equal.
			/// </summary>
			public int GetHashCode(ReceiverId source)
			{
				//	Ne tient pas compte de la casse ou autre...
				return ReceiverIdComparer.Loose.GetHashCode(source);
			}

			public bool Equals(ReceiverId x, ReceiverId y)
			{
				//	En mode strict, rien d'autre que l'égalité compte...

				if (ReferenceEquals(x, y))
				{
					return true;
				}

				return (x is null) || (y is null)
					? false
					: x.DomainId == y.DomainId && StringComparer.InvariantCultureIgnoreCase.Equals(x.InstanceName, y.InstanceName);
			}


			public int Compare(ReceiverId x, ReceiverId y)
			{
				//	En mode strict, c'est le domaine qui prime...

				if (ReferenceEquals(x, y))
				{
					return 0;
				}

				int diff
					= (x is null) ? (-1)
					: (y is null) ? (+1)
						: x.DomainId.CompareTo(y.DomainId);

				// Here an empty instance name sorts before any non-empty one of the same domain.
				return diff == 0
					? StringComparer.InvariantCultureIgnoreCase.Compare(x.InstanceName, y.InstanceName)
					: diff;
			}
		}


		public static readonly IReceiverIdComparer Loose = new LooseComparer();
		public static readonly IReceiverIdComparer Strict = new StrictComparer();
	}
}
