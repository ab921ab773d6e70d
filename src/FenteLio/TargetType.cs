namespace FenteLio
{
    /// <summary>
    /// Values of target_type (1 seed, 2 seedling, 3 flower, as Constant.ConstantType.TYPE).
    /// FliteMini and FliteFull are the seed and the seedling, which evolve at full heart;
    /// Communication is the flower, which starts the heart-share game instead.
    /// </summary>
    public enum TargetType
    {
        Seed = 1,
        Seeding = 2,
        Flower = 3,
        FliteMini = 1,
        FliteFull = 2,
        Communication = 3
    }
}
