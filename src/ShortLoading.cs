/*
 * A Loading subclass that adds only an empty Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShortLoading : Loading
{
    private void Awake()
    {
    }
}
