/*
 * Makes Json.NET write and read dates as the year alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Json
{
	public class YearConverter : IsoDateTimeConverter
	{
		public YearConverter()
		{
			this.DateTimeFormat = "yyyy";
		}
	}
}
