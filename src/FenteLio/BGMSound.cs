namespace FenteLio
{
    /// <summary>
    /// Each value is one less than its name's number: BGM_001 is 0.
    /// </summary>
    public enum BGMSound
    {
        /// <summary>BGM Top</summary>
        BGM_001 = 0,

        /// <summary>BGM MENU</summary>
        BGM_002 = 1,

        /// <summary>BGM PLAY</summary>
        BGM_003 = 2,

        /// <summary>BGM KOKOYU</summary>
        BGM_004 = 3,

        /// <summary>BGM DOWNLOAD</summary>
        BGM_005 = 4,
    }
}
