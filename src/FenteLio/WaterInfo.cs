using System;

namespace FenteLio
{
	/// <summary>
	/// Stock of the five nectars, which are items 1 to 5: water1 is item 1, and so on. The
	/// indexer reads the stock by item id.
	/// </summary>
	[Serializable]
	public class WaterInfo
	{
		public int water1;	// 蜜1
		public int water2;	// 蜜2
		public int water3;	// 蜜3
		public int water4;	// 蜜4
		public int water5;	// 蜜5

		/// <summary>
		/// Item id 1 to 5; any other id throws ArgumentOutOfRangeException.
		/// </summary>
		public int this[int itemId]
		{
			get
			{
				switch (itemId)
				{
					case 1:
						return water1;
					case 2:
						return water2;
					case 3:
						return water3;
					case 4:
						return water4;
					case 5:
						return water5;
				}
				throw new ArgumentOutOfRangeException("itemId", itemId, "nectar item ids are 1 to 5");
			}
		}
	}
}
