/*
 * Serializable notice entry with ID, title, start time, link URL and body text.
 */
using System;
using UnityEngine;

namespace FenteLio
{
	[Serializable]
	public class InformationData
	{
		public int id;               //パラメータid
		public string title;         //タイトル
		public int start_at;         //配布日
		public string link_url;      //遷移先URL
		public string description;   //本文
	}
}
