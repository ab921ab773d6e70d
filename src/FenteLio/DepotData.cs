/*
 * Serializable record of one stored item: its ID, type and count.
 */
using System;
using UnityEngine;

namespace FenteLio
{
	[Serializable]
	public class DepotData : BaseData
	{
		public int target_id;              //アイテムのId
		public int target_type;            //アイテムのタイプ
		public int num;                    //アイテム数
	}
}
