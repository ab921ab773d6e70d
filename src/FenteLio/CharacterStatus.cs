namespace FenteLio
{
    /// <summary>
    /// PlanterInfo.status as the carousel draws it: Immortal is the healthy state (0).
    /// </summary>
    public enum CharacterStatus
    {
        Immortal = 0,
        Ill = 1,
        Sleep = 2
    }

    /// <summary>
    /// PlanterInfo.status mapped to the still picture MyPage shows (idle, ill, sleep).
    /// </summary>
    public enum CharacterStatusType
    {
        Idle = 0,
        Ill = 1,
        Sleep = 2
    }
}
