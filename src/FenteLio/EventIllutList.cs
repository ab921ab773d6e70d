/*
 * Serializable wrapper around a list of event IDs for distribution.
 */
using System.Collections.Generic;
using System;

namespace FenteLio
{
	[Serializable]
	public class EventIllutList:BaseData
	{
		//月時間配布するイベントのイベントＩＤ
		public List<int> list;
	}
}
