using System;

namespace Quanotra.Swissdec
{
	public static class StandardExtensions
	{
		/// <summary>
		/// IsVersionValid and ConsumerInfo defaults depend on these values; raising one changes the
		/// versions Salaires registers at start. ELM stops at 4.0, the newest version the messages
		/// are built for (see ElmVersions.IsValid).
		/// </summary>
		public static decimal LatestVersion(this Standard self)
		{
			switch (self)
			{
				case Standard.Elm:
					return 4.0m;
				case Standard.Kle:
					return 1.0m;
				case Standard.Sua:
					return 1.0m;
				default:
					throw new NotImplementedException($"CurrentVersion not implemented for {self}");
			}
		}
	}
}
