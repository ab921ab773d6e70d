/*
 * A void delegate with no parameters, named for tween completion.
 */
namespace Tween
{
    public delegate void OnTweenDone();
}
