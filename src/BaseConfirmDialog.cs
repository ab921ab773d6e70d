/*
 * Adds an overridable OnAwake hook that runs right after the base dialog's Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BaseConfirmDialog : ConfirmDialog {

    protected override void Awake()
    {
        base.Awake();
        OnAwake();
    }

    protected virtual void  OnAwake()
    {
        
    }
    
}
