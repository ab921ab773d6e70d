/*
 * Draws a stacked bar: each image fills to the running sum of values over max, and the mask
 * shrinks to the total ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// 
/// 色付きのSlider
/// 
public class ColorSlider : MonoBehaviour 
{
	public RectTransform rect_mask;
	public List<Image> img_colors;
	public float width = 800;
	
	private float _value = 1f;
	private float value {
		get {
			return _value;
		}
		set {
			_value = value;
			// With width 800 and value 0.5, the mask becomes 400 wide at x -200; below 0.02 it
			// keeps its size.
			if( _value < 0.02f ) return;
			float newWidth = width * _value;
			rect_mask.anchoredPosition = new Vector2( -( width - newWidth )/2, rect_mask.anchoredPosition.y );
			rect_mask.sizeDelta = new Vector2( newWidth, rect_mask.sizeDelta.y );
		}
	}

	public void SetValue( List<int> values, float max )
	{
		int sum = 0;
		for( int i = 0; i < img_colors.Count; i++ ){
			if( values.Count <= i ) break;
			sum += values[ i ];
			img_colors[ i ].fillAmount = sum / max;
		}
		value = sum / max;
	}
}
