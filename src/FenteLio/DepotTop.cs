/*
 * Runs the depot page, where stored flowers appear in a grid and can be sold, sent back to a
 * planter, or combined in pairs. It has two modes, held in itemSelectType. In mode 0 (sell), a
 * single picked cell drives the sell and to-planter buttons; in mode 1 (combine), up to two picked
 * cells fill the two slots. RefreshData rebuilds the id-to-DepotData map from the server's depot
 * list, redraws every cell and re-applies the current selection, and Reset clears all picks before
 * calling it. Each action confirms through a dialog, then hands its data to a logic component and
 * sends, with a complete callback that refreshes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace FenteLio
{
	/// <summary>
	/// 保管庫ページ
	/// </summary>
	public class DepotTop : BasePage
	{
		public GameObject item_prefab;
		public GridLayoutGroup grid;
		public List<GameObject> items;

		public GameObject sell;

		public Button btn_sell;
		public Button btn_to_planter;
		public Button btn_to_kohai;
		public Image img_sell;

		public GameObject kohai;

		public Button btn_kohai;
		public Image img_kohai_1;
		public Image img_kohai_2;

		public Image img_kohai_back_1;
		public Image img_kohai_back_2;

		public Sprite activeSprite;
		public Sprite inactiveSprite;
		public Sprite unSelectSprite;

		// 元となった花
		private int selectId1;
		private int selectId2;

		private int itemSelectType = 0;			// 売る画面かそれとも元選び画面か
		
		/// <summary>
		/// Maps each flower id to its grid cell; it is filled once in Init and read by RefreshData.
		/// </summary>
		private Dictionary<int, GameObject> itemDic;	// idごとに
		/// <summary>
		/// These logic components are added to this GameObject once in Init and reused for every
		/// send; each action replaces their data and complete callback before calling SendAPI.
		/// </summary>
		private DepotToPlanterLogic mDepotToPlanterLogic;
		private DepotSaleLogic mDepotSaleLogic;
		private DepotCombineLogic mDepotCombineLogic;

		public Transform container;	// キャラクター表示場所

		AnimationController animationController;	// キャラクター表示する為のコントローラー

		/// <summary>
		/// Keyed by target_id, the same flower id used as the itemDic key, and rebuilt on each
		/// RefreshData call; its values carry the record id that is sent to the server.
		/// </summary>
		private Dictionary<int, DepotData> datas;

		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		protected override void Awake()
		{
			base.Awake();
			// Init runs from Awake so that the listeners and itemDic exist before OnEnable's Reset
			// calls RefreshData.
			Init();
		}
		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		private void Init()
		{
			// bind
			btn_sell.onClick.AddListener(OnSellClick);
			btn_to_planter.onClick.AddListener(OnToPlanterClick);
			btn_to_kohai.onClick.AddListener( OnToKoHaiClick );
			btn_kohai.onClick.AddListener( OnKoHaiClick );

			itemDic = new Dictionary<int, GameObject>();
			// One cell is built per flower in the master table, owned or not; RefreshData later
			// decides which cells show as active.
			foreach (var flower in SingleMonoBehaviour<JsonManager>.GetInstance().flowerDic.Values) {
				bool isOpen = false;
				if( flower.get_at != 0 )
				{
					isOpen = true;
				}

				SetItem(grid.transform, flower.id, flower.num, isOpen, "flower");
			}

			// ココネクトの送りロジック
			mDepotToPlanterLogic = gameObject.AddComponent<DepotToPlanterLogic>();

			// 売るロジック
			mDepotSaleLogic = gameObject.AddComponent<DepotSaleLogic>();

			// 合体ロジック
			mDepotCombineLogic = gameObject.AddComponent<DepotCombineLogic>();
		}
		//===============================================================================
		/// <summary>
		/// アニメを再生するコントローラーゲット
		/// </summary>
		//===============================================================================
		AnimationController GetAnimationController()
		{
			// The character prefab is instantiated under container on first use only, and its
			// controller is cached for later calls.
			if( animationController == null )
			{
				GameObject gObj = Instantiate( SingleMonoBehaviour<MyPage>.GetInstance().characterPrefab );
				gObj.transform.SetParent( container );
				gObj.transform.localScale = Vector3.one;
				animationController = gObj.GetComponent<AnimationController>();
			}

			return animationController;
		}
		//===============================================================================
		/// <summary>
		/// キャラクター用リクエストデータ生成
		/// </summary>
		//===============================================================================
		private List<AnimationRequestData> InitCharacterDatas( int target_id )
		{
			// Returns a single request for the flower target that asks for animation id 9.
			List<AnimationRequestData> list = new List<AnimationRequestData>();

			// そのタイプのアニメーションのデータ作り
			var intro = new AnimationRequestData();
			intro.target_type = (int)TargetType.Flower;
			intro.target_id = target_id;
			intro.animation_ids = new List<int>();
			intro.animation_ids.Add( 9 );
			list.Add( intro );

			return list;
		}
		//===============================================================================
		/// <summary>
		/// 初期化
		/// </summary>
		//===============================================================================
		void OnEnable()
		{
			SingleMonoBehaviour<MyPage>.GetInstance().PlayBGMVoice(BGMSound.BGM_005.ToString());
			// Each time the page is shown it falls back to sell mode, with nothing selected and
			// freshly loaded data.
			itemSelectType = 0;
			sell.SetActive(true);
			kohai.SetActive(false);
			Reset();

			// 初めたここに来たときにチュートリアルを、再生する
			if (!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialDepot())
			{
				// Started only while LocalDataCacheManager reports that the depot tutorial has not
				// been seen.
				StartCoroutine(_DelayShowTutorial());
			}
		}

		//===============================================================================
		/// <summary>
		/// 画面開かれて直ぐにチュートリアル出す
		/// </summary>
		/// <returns>The delay show tutorial.</returns>
		//===============================================================================
		IEnumerator _DelayShowTutorial()
		{
			// tutorial status
			SingleMonoBehaviour<MyPage>.GetInstance().SendTutorialStatus(4);
			// 送信前にイベント抑止しとく
			SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
			// UI input has just been blocked; one frame and then one second pass before the shared
			// TutorialPhase1Dialog's lists are set and it is shown, and input returns only after
			// that.
			yield return null;
			yield return new WaitForSeconds(1);
			var sprite_names = new List<string>();
			sprite_names.Add("7");
			var titles = new List<string>();
			titles.Add("保管庫って?");
			var msgs = new List<string>();
			msgs.Add("育てたオハナを保管できちゃう! 2体以上保管するとフレアイができるように・・・ まずは2体のオハナを保管しよう!");
			//チュートリアルダイアログ表示
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
			SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();
			SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
		}

		//===============================================================================
		/// <summary>
		/// 画面開かれて直ぐにチュートリアル出す
		/// </summary>
		/// <returns>The delay show tutorial.</returns>
		//===============================================================================
		IEnumerator _DelayShowTutorial1()
		{
			// tutorial status
			SingleMonoBehaviour<MyPage>.GetInstance().SendTutorialStatus(5);
			// 送信前にイベント抑止しとく
			SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
			// Same sequence as _DelayShowTutorial, but it sends tutorial status 5 and shows the
			// combine tutorial text.
			yield return null;
			yield return new WaitForSeconds(1);
			var sprite_names = new List<string>();
			sprite_names.Add("10");
			var titles = new List<string>();
			titles.Add("フレアイしよう!");
			var msgs = new List<string>();
			msgs.Add("フレアイすると・・・?!\nオハナからココネクタルを大量プレゼント!\n<color=red>※フレアイするとオハナは消えちゃうよ</color>");
			//チュートリアルダイアログ表示
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().sprite_names = sprite_names;
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().titles = titles;
			SingleMonoBehaviour<MyPage>.GetInstance().GetDialog<TutorialPhase1Dialog>().msgs = msgs;
			SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<TutorialPhase1Dialog>();
			SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();
		}

		//===============================================================================
		/// <summary>
		/// ボタンをOFFにする
		/// </summary>
		//===============================================================================
		protected override void DisableButton(Button btn)
		{
			// Disabling the Button component stops clicks while the greyed button stays visible.
			btn.GetComponent<Image>().color = Color.grey;
			btn.GetComponentInChildren<Text>().color = MyPage.mDefaultGrayFontColor;
			btn.enabled = false;
		}
		//===============================================================================
		/// <summary>
		/// ボタンをONにする
		/// </summary>
		//===============================================================================
		protected override void EnableButton(Button btn)
		{
			btn.GetComponent<Image>().color = Color.white;
			btn.GetComponentInChildren<Text>().color = MyPage.mDefaultFontColor;
			btn.enabled = true;
		}

		/// <summary>
		/// mPreSellGo is the cell picked in sell mode; mPreKohaiGo and mPreKohaiGo1 fill combine
		/// slots one and two. Each holds the cell's "active" button object, not the cell root.
		/// </summary>
		GameObject mPreSellGo;
		GameObject mPreKohaiGo;
		GameObject mPreKohaiGo1;
		private void OnPreSellSelect( GameObject go )
		{
			// The previous pick's frames are cleared first, so at most one cell is framed in sell
			// mode.
			if (mPreSellGo != null) {
				mPreSellGo.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreSellGo.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			// Both action buttons start disabled and are enabled only for a cell whose count is
			// above zero; to-planter also needs an empty planter.
			DisableButton(btn_sell);
			DisableButton(btn_to_planter);

			if( go != null )
			{
				int id = GetId( go );

				// A cell with a zero count shows the empty-slot sprite instead of a flower head.
				if( datas[id].num <= 0 )
				{
					img_sell.transform.parent.GetComponent<Image>().sprite = unSelectSprite;
					img_sell.transform.parent.GetComponent<Image>().enabled = true;
					img_sell.gameObject.SetActive( false );
				}
				else
				{
					img_sell.transform.parent.GetComponent<Image>().enabled = false;
					img_sell.gameObject.SetActive( true );
					img_sell.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon( HeadSpriteType.Flower , id );

					go.transform.FindChild ("img_frame").gameObject.SetActive (true);
					go.transform.FindChild ("img_frame1").gameObject.SetActive (false);

					EnableButton(btn_sell);

					if (SingleMonoBehaviour<MyPage>.GetInstance().HasEmptyPlanter())
					{
						EnableButton(btn_to_planter);
					}
					else
					{
						DisableButton(btn_to_planter);
					}
				}
			}
			else
			{
				img_sell.transform.parent.GetComponent<Image>().sprite = unSelectSprite;
				img_sell.gameObject.SetActive( false );
			}

			// The pick is remembered even when its count is zero, so RefreshData can check it
			// again later.
			mPreSellGo = go;
		}

		private void OnPreKohaiSelect( GameObject go )
		{

			// All frames are cleared here, and RefreshKohai redraws them from the slot fields
			// afterward.
			if (mPreKohaiGo != null) {
				mPreKohaiGo.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreKohaiGo.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			if (mPreKohaiGo1 != null) {
				mPreKohaiGo1.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreKohaiGo1.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			// Clicking a picked cell removes it; otherwise the cell fills the first empty slot.
			// For example, with slot one empty and slot two holding B, clicking A puts A in slot
			// one. With both slots full, a third click changes nothing. A null go changes no slot
			// either, so OnPreKohaiSelect(null) only redraws.
			if (mPreKohaiGo == go) {
				mPreKohaiGo = null;
			} else if( mPreKohaiGo1 == go ){
				mPreKohaiGo1 = null;
			} 
			else if( mPreKohaiGo == null ){
				mPreKohaiGo = go;
			}
			else if( mPreKohaiGo1 == null ){
				mPreKohaiGo1 = go;
			} 
			else 
			{
				Debug.Log(go);
			}

			RefreshKohai();
		}

		/// <summary>
		/// Slot one is framed with img_frame and slot two with img_frame1, so the grid shows which
		/// slot each cell fills; the combine button is enabled only when both slots are filled.
		/// </summary>
		private void RefreshKohai(){
			// 1
			if( mPreKohaiGo != null )
			{
				mPreKohaiGo.transform.FindChild ("img_frame").gameObject.SetActive (true);
				mPreKohaiGo.transform.FindChild ("img_frame1").gameObject.SetActive (false);

				int id = GetId( mPreKohaiGo );
				img_kohai_1.gameObject.SetActive( true );
				img_kohai_1.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon( HeadSpriteType.Flower , id );
				img_kohai_back_1.enabled = false;
			}
			else
			{
				img_kohai_1.gameObject.SetActive( false );
				img_kohai_back_1.enabled = true;
				img_kohai_back_1.sprite = unSelectSprite;
			}

			// 2
			if( mPreKohaiGo1 != null )
			{
				mPreKohaiGo1.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreKohaiGo1.transform.FindChild ("img_frame1").gameObject.SetActive (true);

				int id = GetId( mPreKohaiGo1 );
				img_kohai_2.gameObject.SetActive( true );
				img_kohai_2.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon( HeadSpriteType.Flower , id );
				img_kohai_back_2.enabled = false;
			}
			else
			{
				img_kohai_2.gameObject.SetActive( false );
				img_kohai_back_2.enabled = true;
				img_kohai_back_2.sprite = unSelectSprite;

			}

			if( mPreKohaiGo == null || mPreKohaiGo1 == null )
			{
				DisableButton(btn_kohai);
			}
			else
			{
				EnableButton(btn_kohai);
			}
		}
		//===============================================================================
		/// <summary>
		/// データの更新
		/// </summary>
		//===============================================================================
		public void RefreshData()
		{
			// 転換
			datas = new Dictionary<int, DepotData>();
			// Dictionary.Add throws if the server list repeats a target_id.
			foreach( DepotData depotData in Model.GetInstance.UPDATE_INFO.player_depot_list )
			{
				datas.Add( depotData.target_id , depotData );
			}

			// Cells with a depot record show the active face with a count such as "x3"; zero-count
			// cells stay visible but greyed and unclickable. Cells with no record show the
			// inactive face.
			foreach (int id in itemDic.Keys) 
			{
				if( datas.ContainsKey(id)) 
				{
					Image img_head = itemDic[id].transform.FindChild("active").GetComponent<Image>();

					itemDic[id].transform.FindChild("inactive").gameObject.SetActive(false);

					DepotData data = datas[id];

					itemDic[id].transform.FindChild("active").gameObject.SetActive(true);
					itemDic[id].transform.FindChild("active/txt_num").GetComponent<Text>().text = "x" + data.num.ToString();
					itemDic[id].transform.FindChild("active/txt_num").gameObject.SetActive(true);
					itemDic[id].transform.FindChild("active/img_head").GetComponent<Image>().enabled = false;

					if( data.num <= 0 ){
						img_head.sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon(HeadSpriteType.Flower, id);
						img_head.GetComponent<Image>().color = Color.grey;
						itemDic[id].transform.FindChild("active").GetComponent<Button>().enabled = false;
					}else{
						img_head.GetComponent<Image>().sprite = SingleMonoBehaviour<MyPage>.GetInstance().GetHeadIcon(HeadSpriteType.Flower, id);
						img_head.GetComponent<Image>().color = Color.white;
						itemDic[id].transform.FindChild("active").GetComponent<Button>().enabled = true;
					}
				}
				else
				{
					itemDic[id].transform.FindChild("inactive").gameObject.SetActive(true);
					itemDic[id].transform.FindChild("active").gameObject.SetActive(false);
				}
			}
			
			//ボタン切り替え
			if (itemSelectType == 0) {
				// In sell mode, the current pick goes back through OnPreSellSelect to refresh its
				// buttons. In combine mode, a slot whose count has fallen to zero goes back to
				// OnPreKohaiSelect, which removes it because it matches.
				OnPreSellSelect (mPreSellGo);
			} 
			else if( itemSelectType == 1 )
			{
				if( mPreKohaiGo != null )
				{
					var id = GetId( mPreKohaiGo );
					if( datas[id].num <= 0 )
					{
						Debug.Log(datas[id].num );
						OnPreKohaiSelect (mPreKohaiGo);
					}
				}
				if( mPreKohaiGo1 != null )
				{
					var id = GetId( mPreKohaiGo1 );
					if( datas[id].num <= 0 )
					{
						Debug.Log(datas[id].num );
						OnPreKohaiSelect (mPreKohaiGo1);
					}
				}
			}
		}
		//===============================================================================
		/// <summary>
		/// アイテムの生成
		/// </summary>
		//===============================================================================
		private void SetItem( Transform parent , int id , int num , bool isActive , string itemName = "item")
		{
			// The id is stored as text on the active face, and GetId reads it back from that face.
			GameObject gObj = Instantiate( item_prefab );

			gObj.transform.FindChild("active/txt_id").GetComponent<Text>().text = id.ToString();
			gObj.transform.FindChild("active").GetComponent<Button>().onClick.AddListener(OnItemClick);
			gObj.transform.SetParent(parent);
			gObj.transform.localPosition = Vector3.zero;
			gObj.transform.localScale = Vector3.one;
			gObj.name = itemName;
			gObj.SetActive(true);

			items.Add(gObj);
			// itemDic.Add throws if the same id comes twice.
			itemDic.Add(id, gObj);
		}

		//===============================================================================
		/// <summary>
		/// id取得
		/// </summary>
		//===============================================================================
		private int GetId( GameObject go )
		{
			// go must be a cell's active face, as EventSystem hands to OnItemClick, because txt_id
			// is looked up as its direct child; int.Parse throws if the text is not a number.
			string element_id = go.transform.FindChild("txt_id").GetComponent<Text>().text;

			return int.Parse( element_id );
		}

		//===============================================================================
		/// <summary>
		/// 元Id取得
		/// </summary>
		//===============================================================================
		public int GetPreKohaiId1()
		{
			// Returns the id of the slot-one cell saved by the last OnKoHaiClick, which
			// DepotKohaiResult reads after a combine.
			return GetId( kohaiGo );
		}

		//===============================================================================
		/// <summary>
		/// 元Id取得
		/// </summary>
		//===============================================================================
		public int GetPreKohaiId2()
		{
			return GetId( kohaiGo1 );
		}

		//===============================================================================
		/// <summary>
		/// プルダウンメニューのボタンのクリックイベント
		/// </summary>
		//===============================================================================
		private void OnItemClick()
		{
			if (itemSelectType == 0) {
				// The clicked button is the object EventSystem holds as selected, so no cell
				// reference needs to be bound per listener.
				OnPreSellSelect (EventSystem.current.currentSelectedGameObject);
			} else {
				OnPreKohaiSelect (EventSystem.current.currentSelectedGameObject );
			}
		}

		//===============================================================================
		/// <summary>
		/// 売るボタンクリック
		/// </summary>
		//===============================================================================
		private void OnSellClick()
		{
			var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<PlantSaleDialog>();

			// The record is captured now, so the sale sends the id of the cell that was picked
			// when the dialog opened.
			int id = GetId( mPreSellGo );
			DepotData data = datas[id];
			dialog.SetPlant( (int)TargetType.Flower , data.target_id, () => {

				mDepotSaleLogic.data = new DepotSaleData();
				mDepotSaleLogic.data.id = data.id;

				//売却成功時更新
				mDepotSaleLogic.complete = () => {
					// 更新する
					RefreshData();
					SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
					var sdialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<SaleResultDialog>();
					// SaleResultDialog gets mode 0 after a sale; the combine result page uses mode
					// 1.
					sdialog.ShowDialog(Model.GetInstance.API_INFO.player_basicwater , 0 );
				};

				// 送信する
				mDepotSaleLogic.SendAPI();

			},true,DialogCheckedType.DepotSale);
		}

		//===============================================================================
		/// <summary>
		/// ココネクトボタンクリック
		/// </summary>
		//===============================================================================
		private void OnToPlanterClick()
		{
			var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<PlantMoveToDepotDialog>();
			dialog.ToPlanter((int)TargetType.Flower , GetId( mPreSellGo ), () => {

				mDepotToPlanterLogic.data = new DepotToPlanterData();
				// Unlike the sale, mPreSellGo is read again when the callback runs, so this uses
				// whichever cell is picked at that time.
				mDepotToPlanterLogic.data.id = datas[GetId( mPreSellGo )].id;

				//自宅に送った後更新
				mDepotToPlanterLogic.complete = () => {
					// 更新する
					RefreshData();
					SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
				};
				
				// 送信する
				mDepotToPlanterLogic.SendAPI();
			});
		}
		//===============================================================================
		/// <summary>
		/// 交配するボタン
		/// </summary>
		//===============================================================================
		private void OnToKoHaiClick()
		{
			// Reset clears any sell pick while itemSelectType is still 0, before the switch to
			// combine mode.
			Reset();

			itemSelectType = 1;
			sell.SetActive(false);
			kohai.SetActive(true);


			// 初めたここに来たときにチュートリアルを、再生する
			if (!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialKohai())
			{
				StartCoroutine(_DelayShowTutorial1());
			}
		}

		/// <summary>
		/// Copies of the two slots taken at combine time, kept for DepotKohaiResult after the slot
		/// fields change.
		/// </summary>
		GameObject kohaiGo;
		GameObject kohaiGo1;
		//===============================================================================
		/// <summary>
		/// 合体ボタン
		/// </summary>
		//===============================================================================
		private void OnKoHaiClick(){
			Debug.Log("OnKoHaiClick");

			// Both slots must be filled here, and RefreshKohai enables the button only when they
			// are. The record ids are joined with a comma: for example, 12 and 34 give "12,34".
			int id1 =  datas[GetId( mPreKohaiGo )].id;
			int id2 =  datas[GetId( mPreKohaiGo1 )].id;
			kohaiGo1 = mPreKohaiGo1;
			kohaiGo = mPreKohaiGo;

			string ids = id1 + "," + id2;

			mDepotCombineLogic.data = new DepotCombineData();
			mDepotCombineLogic.data.ids = ids;
			
			//合体成功時更新
			mDepotCombineLogic.complete = () => {

				// These lookups use datas before RefreshData rebuilds it, so they still see the
				// pre-combine records. The smaller target id names the movie: target ids 7 and 3
				// give flower_3_9.mp4 under CLIENT_ASSETS_PATH. The movie plays only when
				// JsonManager has combine animation data for the pair.
				int minid = Mathf.Min( datas[GetId( mPreKohaiGo )].target_id , datas[GetId( mPreKohaiGo1 )].target_id );
				CombineAnimationJson.CombineAnimationData animData = SingleMonoBehaviour<JsonManager>.GetInstance().GetCombineAnimationByIds( datas[GetId( mPreKohaiGo )].target_id, datas[GetId( mPreKohaiGo1 )].target_id );
				Debug.Log(animData);

				if( animData != null )
				{
					Debug.Log(minid);
					var moviePath = PathConstant.CLIENT_ASSETS_PATH + "flower_" + minid + "_9.mp4";
					// 映像スタート
					Handheld.PlayFullScreenMovie( moviePath , Color.black , FullScreenMovieControlMode.CancelOnInput );
				}


				StartCoroutine( _DelayRefreshData() );
			};
			
			// 送信する
			mDepotCombineLogic.SendAPI();
		}

		IEnumerator _DelayRefreshData()
		{
			// まず止めなきゃ
			SingleMonoBehaviour<MyPage>.GetInstance().DisableUIEvent();
			// UI input stays blocked for one second before the result page opens.
			yield return new WaitForSeconds( 1 );
			SingleMonoBehaviour<MyPage>.GetInstance().EnableUIEvent();

			// ShowPage with false, followed by an explicit Init that fills the page from the reply.
			SingleMonoBehaviour<MyPage>.GetInstance().ShowPage<DepotKohaiResult>(false).Init();

			SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().UpdateData();
			// 更新する
			RefreshData();
		}

		/// <summary>
		/// Clears the frames and all three picks, then redraws the empty combine slots through
		/// OnPreKohaiSelect(null) and reloads data. While itemSelectType is 0, RefreshData then
		/// runs OnPreSellSelect(null), which empties the sell slot and disables its buttons.
		/// </summary>
		private void Reset(){

			if (mPreKohaiGo != null) {
				mPreKohaiGo.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreKohaiGo.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			if (mPreKohaiGo1 != null) {
				mPreKohaiGo1.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreKohaiGo1.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			if (mPreSellGo != null) {
				mPreSellGo.transform.FindChild ("img_frame").gameObject.SetActive (false);
				mPreSellGo.transform.FindChild ("img_frame1").gameObject.SetActive (false);
			}

			mPreSellGo = null;
			mPreKohaiGo = null;
			mPreKohaiGo1 = null;

			OnPreKohaiSelect (null);

			RefreshData ();
		}

		/// <summary>
		/// Plays flower_{id}_9.mp4 from CLIENT_ASSETS_PATH full screen on a black background; any
		/// input cancels it.
		/// </summary>
		public void PlayVideo( int id )
		{
			Debug.Log(id);
			var moviePath = PathConstant.CLIENT_ASSETS_PATH + "flower_" + id + "_9.mp4";

			Debug.Log("path:" + moviePath);

			// 映像スタート
			Handheld.PlayFullScreenMovie( moviePath , Color.black , FullScreenMovieControlMode.CancelOnInput );
		}

	}
}
