/*
 * Base for salary groups that enumerate their salaries. Subclasses supply the domain and the
 * Salaries sequence, and both GetEnumerator forms delegate to that sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class CustomerSalaryGroup : SwissdecData, ISalaryGroup
	{
		public abstract DomainId DomainId
		{
			get;
		}

		protected abstract IEnumerable<ISalary> Salaries
		{
			get;
		}

		public CustomerSalaryGroup(XElement element) : base(element) { }

		public CustomerSalaryGroup(XElement element, ElmVersion version) : base(element, version) { }

		#region IEnumerable<ISalary> Members

		public IEnumerator<ISalary> GetEnumerator()
		{
			return Salaries.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion


		/// <summary>
		/// Empty, so groups that do not override it pass validation without any checks.
		/// </summary>
		public override void AssertValid()
		{
		}
	}
}
