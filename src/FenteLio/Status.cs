namespace FenteLio
{
    /// <summary>
    /// Values of PlanterInfo.status. 1 (ill) and 2 (asleep) are written as numbers where used;
    /// DEATH lies past them, so an ill or sleeping plant still counts as living.
    /// </summary>
    public enum Status
    {
        NORMAL = 0,
        DEATH = 3
    }
}
