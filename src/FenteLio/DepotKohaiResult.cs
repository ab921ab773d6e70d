/*
 * Shows the outcome of a combine made on the depot page. Init reads the two source flowers from
 * DepotTop and shows the sale-result dialog with the player's basic water and mode 1. It then
 * builds one grid cell per memorial_info entry in the API reply. SetItem looks each entry up in
 * the voice, illustration or animation table by its target type and fills the cell's name,
 * description, type icon and rarity badge. Init must run after DepotTop has recorded the combined
 * pair, because it asks DepotTop for their ids.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace FenteLio
{
	/// <summary>
	/// 結果受け取り結果画面
	/// </summary>
	public class DepotKohaiResult : BasePage
	{
		public Image img_head1;
		public Image img_head2;

		public GridLayoutGroup grid;
		public GameObject itemPrefab;
		public List<GameObject> items;

		public List<Sprite> icons;		// 型アイコン
		public List<Sprite> rares;		// レア度

		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		protected override void Awake()
		{
			base.Awake();

			grid.transform.localPosition = new Vector3(0, 0, 99);
		}
		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		public void Init()
		{
			// 元花個体アイコン
			var depotTop = SingleMonoBehaviour<MyPage>.GetInstance().GetPage<DepotTop>();
			
			// 元花1
			int id = depotTop.GetPreKohaiId1();
			// The slot's placeholder backing image is hidden so only the flower head shows.
			img_head1.transform.parent.GetComponent<Image>().enabled = false;
			img_head1.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon( HeadSpriteType.Flower , id );
			
			// 元花2
			id = depotTop.GetPreKohaiId2();
			img_head2.transform.parent.GetComponent<Image>().enabled = false;
			img_head2.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon( HeadSpriteType.Flower , id );


			var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<SaleResultDialog>();
			SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice( SESound.SE_029.ToString() );
			dialog.ShowDialog(Model.GetInstance.API_INFO.player_basicwater , 1 );

			List<SaleMemorialInfo> list = Model.GetInstance.API_INFO.memorial_info;

			// 一回
			foreach (GameObject item in items) {
				// Cells from an earlier Init are destroyed and the list cleared, so results never
				// pile up across calls.
				GameObject.Destroy(item);
			}
			items.Clear();

			for( int i = 0 ; i < list.Count ; i++ )
			{
				SetItem(grid.transform, list[i]);
			}

			// The reply list is replaced once it has been used, so a second Init without a new
			// reply builds no cells.
			Model.GetInstance.API_INFO.memorial_info = new List<SaleMemorialInfo>();
		}
		//===============================================================================
		/// <summary>
		/// アイテム生成
		/// </summary>
		//===============================================================================
		private void SetItem( Transform parent , SaleMemorialInfo itemInfo )
		{
			// The child paths under "item/" must match the prefab; if they don't, FindChild
			// returns null and the GetComponent calls fail.
			GameObject gObj = Instantiate( itemPrefab );

			Text txtName = gObj.transform.FindChild( "item/txt_name" ).GetComponent<Text>();
			Text txtDesc = gObj.transform.FindChild( "item/txt_desc" ).GetComponent<Text>();
			Image imgIcon = gObj.transform.FindChild( "item/img_icon" ).GetComponent<Image>();
			Image imgRare = gObj.transform.FindChild( "item/img_rare" ).GetComponent<Image>();

			// 型
			int targetType = itemInfo.target_type;
			// Rarity is shifted to a zero-based index and clamped into 0 to 2 to index the three
			// rares sprites; rarity 1 gives 0, and 5 gives 2. Each target type reads its own table.
			JsonManager json = SingleMonoBehaviour<JsonManager>.GetInstance();
			int rarity = targetType == 1 ? json.voiceDic[itemInfo.target_id].rarity : targetType == 2 ? json.illustrationDic[itemInfo.target_id].rarity : json.animationDic[itemInfo.target_id].rarity;
			int _rare = Mathf.Clamp( rarity - 1 , 0 , 2 );
			// Type 1 uses icons[0], type 2 uses icons[1] and type 3 uses icons[2]; any other type
			// leaves the cell's text and sprites as the prefab made them.
			switch( targetType )
			{
			case 1:
				txtName.text = SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic[itemInfo.target_id].name;
				txtDesc.text = SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic[itemInfo.target_id].description;
				imgIcon.sprite = icons[0];
				imgRare.sprite = rares[_rare];
				break;
			case 2:
				txtName.text = SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic[itemInfo.target_id].name;
				txtDesc.text = SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic[itemInfo.target_id].description;
				imgIcon.sprite = icons[1];
				imgRare.sprite = rares[_rare];
				break;
			case 3:
				if( SingleMonoBehaviour<JsonManager>.GetInstance().animationDic.ContainsKey(itemInfo.target_id) )
				{
					txtName.text = SingleMonoBehaviour<JsonManager>.GetInstance().animationDic[itemInfo.target_id].name;
					txtDesc.text = SingleMonoBehaviour<JsonManager>.GetInstance().animationDic[itemInfo.target_id].description;
				}
				imgIcon.sprite = icons[2];
				imgRare.sprite = rares[_rare];
				break;
			}



			// Local position and scale are reset after parenting, so the grid layout places the
			// cell rather than the prefab's stored transform.
			gObj.transform.SetParent( parent );
			gObj.transform.localPosition = Vector3.zero;
			gObj.transform.localScale = Vector3.one;
			gObj.name = "item";
			gObj.SetActive( true );

			items.Add( gObj );
		}
	}
}
