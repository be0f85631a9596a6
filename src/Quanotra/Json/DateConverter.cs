/*
 * Makes Json.NET write and read dates as year, month and day only.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Json
{
	public class DateConverter : IsoDateTimeConverter
	{
		public DateConverter()
		{
			this.DateTimeFormat = "yyyy-MM-dd";
		}
	}
}
