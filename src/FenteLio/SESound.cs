/*
 * Thirty sound effect identifiers. Each value is one less than its suffix because numbering starts
 * at zero, so SE_001 is 0 and SE_030 is 29.
 */
namespace FenteLio
{
    public enum SESound
    {
        SE_001,
        SE_002,
        SE_003,
        SE_004,
        SE_005,
        SE_006,
        SE_007,
        SE_008,
        SE_009,
        SE_010,
        SE_011,
        SE_012,
        SE_013,
        SE_014,
        SE_015,
        SE_016,
        SE_017,
        SE_018,
        SE_019,
        SE_020,
        SE_021,
        SE_022,
        SE_023,
        SE_024,
        SE_025,
        SE_026,
        SE_027,
        SE_028,
        SE_029,
        SE_030,
    }
}
