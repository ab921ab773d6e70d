/*
 * Shows one listed game object by activating it at the given index.
 */
using UnityEngine;
using System.Collections.Generic;

/// 
/// メッセージ飛んでいくクリック演出
/// 
public class MessageFly : MonoBehaviour
{
	public List<GameObject> items;
	public void ShowItem (int index)
	{
		items [index].SetActive (true);
	}
}
