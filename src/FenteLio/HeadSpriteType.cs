namespace FenteLio
{
    /// <summary>強さ順</summary>
    public enum HeadSpriteType
    {
        /// <summary>球根</summary>
        Corm,

        /// <summary>種</summary>
        Seed,

        /// <summary>発芽</summary>
        Seeding,

        /// <summary>開花</summary>
        Flower
    }
}
