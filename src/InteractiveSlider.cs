/*
 * A Slider that runs the normal pointer-up handling first and then calls the onPointerUp callback
 * if one is set, so listeners learn when a press on the slider ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;



/// <summary>
/// 操作が入った時にイベントを発生する
/// </summary>
public class InteractiveSlider : Slider
{
	public UnityAction onPointerUp;
	
    public override void OnPointerUp( PointerEventData eventData )
    {
        base.OnPointerUp( eventData );
        if ( null != onPointerUp ) onPointerUp( );
    }
}
