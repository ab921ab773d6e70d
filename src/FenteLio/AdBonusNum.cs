/*
 * Serializable data holding banner IDs for the MyPage and SeedBed screens.
 */
using System;
using UnityEngine;

namespace FenteLio
{
	[Serializable]
	public class AdBonusNum : BaseData
	{
		public int mypage;		//MyPageのバナーID
		public int seedbed;		//SeedBedのバナーID
	}
}
