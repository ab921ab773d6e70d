/*
 * Serializable nested ids: each entry pairs an id with its own list of sub ids.
 */
using System;
using System.Collections.Generic;

namespace FenteLio
{
		[Serializable]
		public class LocalNovice
		{
				public List<LocalSubNovice> datas;

		}

		[Serializable]
		public class LocalSubNovice
		{
				public int id;
				public List<int> subIds;

		}
}
