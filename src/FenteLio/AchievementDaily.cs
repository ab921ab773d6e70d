/*
 * Serializable record of one daily mission's ID, get time and status.
 */
using System;
using FenteLio;
using UnityEngine;

namespace FenteLio
{
	/// 
	/// ミッションデータ
	/// 
	[Serializable()]
	public class AchievementDaily : System.Object
	{
		public int mission_id;
		public int get_at;
		public int status;
	}
}
