/*
 * A LoadingMediator subclass with empty Start and Update handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShortLoadingMediator : LoadingMediator
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
