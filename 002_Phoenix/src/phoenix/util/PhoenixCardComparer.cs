/*
 * Adapts a comparison delegate to IComparer<PhoenixCard>. Compare returns exactly what the
 * delegate returns.
 */
using System;
using System.Collections.Generic;

namespace phoenix.util {
	public class PhoenixCardComparer : IComparer<PhoenixCard>
	{
		private readonly Func<PhoenixCard, PhoenixCard, int> sortMethod;

        public PhoenixCardComparer(Func<PhoenixCard, PhoenixCard, int> sortMethod)
        {
			this.sortMethod = sortMethod;
        }

		public int Compare(PhoenixCard a, PhoenixCard b)
		{
			return sortMethod(a, b);
		}
	}
}
