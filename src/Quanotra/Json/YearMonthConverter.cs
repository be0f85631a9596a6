/*
 * Makes Json.NET write and read dates as year and month only.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Json
{
	public class YearMonthConverter : IsoDateTimeConverter
	{
		public YearMonthConverter()
		{
			this.DateTimeFormat = "yyyy-MM";
		}
	}
}
