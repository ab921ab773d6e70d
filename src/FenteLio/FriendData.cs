using System;
using UnityEngine;

namespace FenteLio
{
	[Serializable]
	public class FriendData : BaseData, IComparable<FriendData>
	{
		public int friend_id;	// フレンドID
		public string friend_name;	// フレンド名
		public int days;	// 経過日数
		public int is_follow;	// フォロー状態 0：重複表示状態 1：表示アフェクト終了状態 2：再表示済み状態

		public int t_type1;	// テーマ種類
		public int t_id1;	// テーマID
		public int t_type2;	// テーマ種類
		public int t_id2;	// テーマID
		public int t_type3;	// テーマ種類
		public int t_id3;	// テーマID
		public int t_type4;	// テーマ種類
		public int t_id4;	// テーマID
		public int t_type5;	// テーマ種類
		public int t_id5;	// テーマID

		/// <summary>
		/// Orders by is_follow alone, ascending, after any null; ties give 0, so List.Sort may
		/// reorder them.
		/// </summary>
		public int CompareTo(FriendData comparePart) {
			if( comparePart == null ) return 1;
			return is_follow.CompareTo( comparePart.is_follow );
		}
	}
}
