/*
 * Immutable pair of a drawer id and its drawer scheme, where a null scheme becomes
 * DrawerScheme.Default.
 */
using System.Linq.Expressions;

using Alririo.Xml;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class DrawerInfo
	{
		public DrawerInfo(DrawerId id, IDrawerScheme scheme)
		{
			this.id							= id;
			this.scheme						= scheme ?? DrawerScheme.Default;
		}

		public DrawerId						Id
		{
			get
			{
				return this.id;
			}
		}

		public IDrawerScheme				Scheme
		{
			get
			{
				return this.scheme;
			}
		}

		/// <summary>
		/// Null arguments keep the current values, and when neither id nor scheme differs under ==,
		/// the same instance comes back, so callers can detect a change by reference.
		/// </summary>
		public DrawerInfo					With(DrawerId id = null, IDrawerScheme scheme = null)
		{
			var effectiveId					= id ?? this.Id;
			var effectiveScheme				= scheme ?? this.scheme;

			var unchanged					= (effectiveId == this.Id)
											&& (effectiveScheme == this.scheme);

			if (unchanged)
			{
				return this;
			}
			else
			{
				return new DrawerInfo (effectiveId, effectiveScheme);
			}
		}

		public override string				ToString()
		{
			return string.Format ("{0}[{1}]", this.GetType().Name, this.Id);
		}


		private readonly DrawerId			id;
		private readonly IDrawerScheme		scheme;
	}
}
