/*
 * Three background sprite kinds with explicit values 0 to 2: normal icon, animation icon and
 * illustration back.
 */
namespace FenteLio
{
    public enum BackSpriteType
    {
        /// <summary>NormalIcon</summary>
        NormalIcon = 0,

        /// <summary>AnimationIcon</summary>
        AnimationIcon = 1,

        /// <summary>IllustBack</summary>
        IllustBack = 2,
    }
}
