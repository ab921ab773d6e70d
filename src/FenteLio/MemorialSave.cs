/*
 * Serializable container for a list of memorial records, each naming a theme ID and a memorial
 * mode.
 */
using System.Collections.Generic;

namespace FenteLio
{
	[System.Serializable]
	public class MemorialSave
	{
		public List<MemorialSaveData> data;

		public MemorialSave() {}
	}

	[System.Serializable]
	public class MemorialSaveData
	{
		public int m_id;	// 対象テーマのID	例：バンク＠LOVE＠を引換えた記念の場合、バンク＠LOVE＠のテーマIDが入る
		public int mode;	// 記念のタイプ	1：フルコンプ、2：テーマ引き換え、3：テーマ一部引き換え

		public MemorialSaveData() {}
	}
}
