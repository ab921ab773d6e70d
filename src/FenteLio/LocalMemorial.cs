/*
 * Serializable wrapper around a list of integer ids.
 */
using System;
using System.Collections.Generic;

namespace FenteLio
{
		[Serializable]
		public class LocalMemorial
		{
				public List<int> ids;
		}
}
