namespace FenteLio
{
	public class Constant
	{
		public class ConstantType
		{
			/// <summary>
			/// target_type of planters and master data (see IllustrationJson): 1 seed, 2 seedling,
			/// 3 flower.
			/// </summary>
			public enum TYPE
			{
				SEED = 1,
				SEEDLING = 2,
				FLOWER = 3
			}
		}
	}
}
