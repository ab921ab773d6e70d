/*
 * Serializable set of game tuning values: water injection amount, heart recovery minutes,
 * help-solution launch probability kept as a string, help display intervals and durations, two
 * distribution probabilities, and a wait time.
 */
using System;
using UnityEngine;

namespace FenteLio
{
	[Serializable]
	public class ParameterData
	{
		public int injection_v;            //注水量
		public int reheart_time;           //ハート回復時間分数(未使用の為、フロント側の定数対応)
		public string helpful_solpro;      //ヘルプソリューション起動確率
		public int helpful1_showtime;      //ヘルプソリューション①表示間隔
		public int helpful2_showtime;      //ヘルプソリューション②表示間隔
		public int helpful1_time;          //ヘルプソリューション①表示時間
		public int helpful2_time;          //ヘルプソリューション②表示時間
		public int event_douji_pro;        //銅時配布確率
		public int event_ccnet_pro;        //CCNET配布確率
		public int stand_time;             //待機時間
	}
}
