/*
 * Drives the home screen: it opens asset bundles, keeps dictionaries of sprites and audio clips
 * read from them, builds a stack of UI layers, and creates, shows and hides pages and dialogs
 * built from prefab bundles. Awake builds the layers and starts the _Load coroutine. _Load opens
 * bundles one per frame, creates the dialogs, registers the main page and shows it or the Naedoko
 * page. All bundles go through LoadOrGetAB and ReleaseAB, which share the mLoadedAB cache. Voice,
 * illustration and animation lookups by plant and action can queue memorial records in
 * preSendMemorialDatas; PreparedMemorialToServer filters them against what the player already
 * holds and passes the rest to MemorialSaveLogic.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using DG.Tweening;

namespace FenteLio
{
	/// <summary>
	/// Other code reaches it through SingleMonoBehaviour&lt;MyPage&gt;.GetInstance(), and several
	/// methods here use that accessor even on the current instance.
	/// </summary>
	public class MyPage : SingleMonoBehaviour<MyPage>
	{
		/// <summary>
		/// Parent of every UI layer except Mask; InitLayers adds the children in drawing order.
		/// </summary>
		public Transform container;
		public Transform ads;
		/// <summary>
		/// Parent of the Mask layer, which holds every dialog created by InitDialogs.
		/// </summary>
		public Transform mask;
		/// <summary>
		/// Keys into m_uiLayers. Drawing order is not set by the order declared here: InitLayers
		/// sets it by creating the layers as siblings from Bottom up to Top, with Mask under a
		/// separate parent.
		/// </summary>
		public enum UILayerType
		{
			Top,
			UIEffect,
			FontCommon,
			Movie,
			Common,
			Fixed,
			Mask,
			MapSceneAbout,
			Bottom
		}

		/// <summary>
		/// Opaque default text colours, exposed as static fields; nothing in this class reads them.
		/// </summary>
		public static Color mDefaultFontColor = new Color(0.4627451f, 0.22745098f, 0.22745098f, 1f);
		public static Color mDefaultGrayFontColor = new Color(0.23137255f, 0.11372549f, 0.11372549f, 1f);

		/// <summary>
		/// These lookups are filled by LoadAsset and keyed by trimmed asset names; each one stays
		/// null if its bundle could not be opened.
		/// </summary>
		public Dictionary<string, Sprite> sprite_headicons;
		public Dictionary<string, Sprite> sprite_character_backs;
		public Dictionary<string, Sprite> sprite_commons;
		public Dictionary<string, Sprite> sprite_mypage;
		public Dictionary<string, AudioClip> voice_character;
		public Dictionary<string, AudioClip> voice_se;
		public Dictionary<string, AudioClip> voice_bgm;
		public Dictionary<string,Sprite> sprite_illustration_icons;
		public Dictionary<string,Sprite> sprite_animation_banners;
		public Dictionary<string, Sprite> sprite_illustrations;
		/// <summary>
		/// LoadCharacter replaces this dictionary each time the shown character changes.
		/// </summary>
		public Dictionary<string,Sprite> sprite_cutin_character;
		public Camera myPageCamera;
		public CanvasScaler myPageCanvasScaler;
		/// <summary>
		/// Type and id of the character whose bundles are loaded; LoadCharacter uses them to find
		/// and release the previous character's bundles. Both start at 0.
		/// </summary>
		private int mCurrentCharacterType;
		private int mCurrentCharacterId;
		/// <summary>
		/// Name of the single character-voice bundle loaded into voice_character; PlayVoice swaps
		/// it when a voice from another bundle is requested.
		/// </summary>
		private string mVoiceABName;
		public GameObject characterPrefab;
		public Image img_cutin;
		private MemorialSaveLogic mMemorialSaveLogic;
		private PlanterEventLogic mPlanterEventLogic;
		private TutorialLogic mTutorialLogic;

		/// <summary>
		/// Time of the previous DebugTime call, used for per-step load timings.
		/// </summary>
		private float mTime;

		/// <summary>
		/// Layer transforms by type, filled once by InitLayers in Awake. _Load, InitDialogs and the
		/// page and dialog creators index this dictionary, so they need it filled first.
		/// </summary>
		private Dictionary<UILayerType,Transform> m_uiLayers = new Dictionary<UILayerType, Transform>();

		/// <summary>
		/// Cache of open bundles by name, shared by LoadOrGetAB, ReleaseAB and OnDestroy. A bundle
		/// that failed to open is never stored here.
		/// </summary>
		private Dictionary<string,AssetBundle> mLoadedAB = new Dictionary<string,AssetBundle>();
		/// <summary>
		/// Loaded animation bundles keyed by names such as "flower_12_3", kept in step with the
		/// last LoadAnimations request.
		/// </summary>
		private Dictionary<string,AnimationCachedData> cached_animation_group;
		/// <summary>
		/// Name of the one illustration bundle that LoadIllustration keeps open.
		/// </summary>
		private string mPreIllustrationAbName;
		private AssetBundle animationBannerAB;
		public AssetBundle illustrationIconAB;

		/// <summary>
		/// Single-slot cache for GetStaticCharaSpriteNoCached: the open bundle name and the sprites
		/// read from it.
		/// </summary>
		private string mPreStaticCharaAbName;
		private Dictionary<string,Sprite> mPreStaticCharaSprites;

		/// <summary>
		/// Static character sprites per bundle name. GetStaticCharaSprite and
		/// LoadCachedStaticCharaSprites keep them for the lifetime of this object.
		/// </summary>
		private Dictionary<string,Dictionary<string,Sprite>> mLoadedStaticCharaAb;

		/// <summary>
		/// The animation whose bundle LoadAnimationSprites loaded last, kept so the next call can
		/// release that bundle.
		/// </summary>
		private AnimationJson.AnimationData mCurrentAnim;

		private AssetBundle characterBackAB;

		/// <summary>
		/// Action types whose illustrations count as communication illustrations rather than
		/// home-screen ones; filled in Awake.
		/// </summary>
		private List<int> illustrationActions = new List<int>();

		//任意でイラストを見た際に送信するmemorial
		public List<MemorialSaveData> preSendMemorialDatas = new List<MemorialSaveData>();

		/// <summary>
		/// Illustration id passed from PlayMultiPlanterIllustration to its completion callback,
		/// which takes no arguments.
		/// </summary>
		private int mMultiPlanterIllustrationId;

		/// <summary>
		/// Prepares everything _Load needs and then starts it. Layers must exist first because both
		/// _Load and InitDialogs index m_uiLayers.
		/// </summary>
		protected override void Awake()
		{
			// Taken before base.Awake, so the first DebugTime interval also covers the base setup
			// and the rest of Awake.
			mTime = Time.realtimeSinceStartup;
			base.Awake();
			// Each action added here makes IsCommunicationIllustration true and
			// IsMyPageIllustration false for illustrations with that action_type.
			illustrationActions.Add((int)CharacterAcitonType.FirstHomeAchievementFirst1);
			illustrationActions.Add((int)CharacterAcitonType.FirstHomeAchievementFirst2);
			illustrationActions.Add((int)CharacterAcitonType.FirstHomeAchievementFirst3);
			illustrationActions.Add((int)CharacterAcitonType.FriendPlanetFirst1);
			illustrationActions.Add((int)CharacterAcitonType.FriendPlanetFirst2);
			illustrationActions.Add((int)CharacterAcitonType.FriendPlanetFirst3);
			illustrationActions.Add((int)CharacterAcitonType.FriendPlanetFirst4);
			illustrationActions.Add((int)CharacterAcitonType.FriendPlanetFirst5);
			illustrationActions.Add((int)CharacterAcitonType.Planter1Story1);
			illustrationActions.Add((int)CharacterAcitonType.Planter1Story2);
			illustrationActions.Add((int)CharacterAcitonType.Planter1Story3);
			illustrationActions.Add((int)CharacterAcitonType.Planter1Story4);
			illustrationActions.Add((int)CharacterAcitonType.Planter1Story5);
			illustrationActions.Add((int)CharacterAcitonType.Planter2Story1);
			illustrationActions.Add((int)CharacterAcitonType.Planter2Story2);
			illustrationActions.Add((int)CharacterAcitonType.Planter2Story3);
			illustrationActions.Add((int)CharacterAcitonType.Planter2Story4);
			illustrationActions.Add((int)CharacterAcitonType.Planter3Story1);
			illustrationActions.Add((int)CharacterAcitonType.Planter3Story2);
			illustrationActions.Add((int)CharacterAcitonType.Planter3Story3);
			illustrationActions.Add((int)CharacterAcitonType.Planter3Story4);
			illustrationActions.Add((int)CharacterAcitonType.Planter4Story1);
			illustrationActions.Add((int)CharacterAcitonType.Planter4Story2);
			illustrationActions.Add((int)CharacterAcitonType.Planter4Story3);
			illustrationActions.Add((int)CharacterAcitonType.Planter4Story4);
			illustrationActions.Add((int)CharacterAcitonType.Planter5Story1);


			// Added before _Load, so SendTutorialStatus and the debug key in Update have a
			// TutorialLogic from the first frame.
			mTutorialLogic = gameObject.AddComponent<TutorialLogic>();

			// References set in the Inspector are kept; only an unset reference falls back to the
			// first matching component on this object or its children.
			if(myPageCanvasScaler == null)
			{
				myPageCanvasScaler = GetComponentInChildren<CanvasScaler>();
			}

			if(myPageCamera == null)
			{
				myPageCamera = GetComponentInChildren<Camera>();
			}
			gameObject.AddComponent<ShareManager>();
			// Must run before _Load starts, since _Load reads m_uiLayers.
			InitLayers();

			StartCoroutine(_Load());
		}
			
		/// <summary>
		/// Loads the startup bundles and builds the UI, yielding one frame after almost every step
		/// so the loading overlay keeps rendering. The steps depend on one another in this order,
		/// as noted at each point.
		/// </summary>
		private IEnumerator _Load()
		{
			float time = Time.realtimeSinceStartup;
			// Opened into the cache before the loading overlay appears on the next frame.
			LoadOrGetAB("font_hummingstd"); 
			yield return null;

			SingleMonoBehaviour<GameInitialization>.GetInstance().longLoadingMediator.Show();
			DebugTime ();
			// These LoadOrGetAB calls only open bundles into mLoadedAB and read nothing from them
			// yet. InitUI and the planter sprite getters later take them from the cache instead of
			// opening them again.
			LoadOrGetAB ("sprite_profile");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_mypage");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_other");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_planter");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_memorial");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_shop");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_coconet");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_naedoko");
			yield return null;
			DebugTime ();
			LoadOrGetAB ("sprite_communication");
			yield return null;
			DebugTime ();
			LoadOrGetAB("sprite_common_back");
			yield return null;
			DebugTime ();
			LoadAsset<Sprite>("sprite_headicons");
			// sprite_headicons is filled from the character_icons bundle, and GetHeadIcon reads
			// only this dictionary.
			sprite_headicons = LoadAsset<Sprite> ("character_icons");
			yield return null;
			DebugTime ();
			sprite_mypage = LoadAsset<Sprite>("sprite_mypage");
			yield return null;
			DebugTime ();
			sprite_commons = LoadAsset<Sprite>("sprite_common");
			yield return null;
			DebugTime ();
			voice_se = LoadAsset<AudioClip>("voice_se");
			yield return null;
			DebugTime ();
			voice_bgm = LoadAsset<AudioClip>("voice_bgm");
			// ReleaseAB uses Unload(false), which closes the bundle but keeps the clips already
			// loaded. voice_bgm therefore stays playable while the bundle's memory is freed.
			ReleaseAB("voice_bgm");
			yield return null;
			DebugTime ();
			showDialogDebug = false;
			// Created here, after the bundles; GetStaticCharaSprite and
			// LoadCachedStaticCharaSprites also create it if it is still null.
			mLoadedStaticCharaAb = new Dictionary<string, Dictionary<string, Sprite>> ();
			// Added before anything plays sound; the Play methods reach it through
			// SingleMonoBehaviour<SoundManager>.GetInstance().
			gameObject.AddComponent<SoundManager>();

			// LoadAnimations also recreates this dictionary if it is null.
			cached_animation_group = new Dictionary<string, AnimationCachedData>();
			// MemorialToServer and PlayMultiPlanterIllustration read these fields, so a memorial
			// save or planter event started before this frame finds them null.
			mMemorialSaveLogic = gameObject.AddComponent<MemorialSaveLogic>();
			mPlanterEventLogic = gameObject.AddComponent<PlanterEventLogic>();
			yield return null;
			DebugTime ();
			// Needs the Mask layer and the bundles opened above; every dialog is created inactive.
			InitDialogs();
			yield return null;
			// mPages exists only from this point. GetPage and ShowPage will throw if they are used
			// before _Load gets here.
			mPages = new Dictionary<Type, BasePage>();
			DebugTime ();
			// Local memorials and shop products are set up before the first page is shown.
			SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().InitLocalMemorials();
			yield return null;
			DebugTime ();
			SingleMonoBehaviour<ShopInitializer>.GetInstance().InitProduct();
			yield return null;
			DebugTime ();
			// The main page is registered directly because InitPage(Type) has no case for this
			// type; GetPage and ShowPage for it depend on this call.
			InitPage<common.mypage.mypage.MyPage>("sprite_mypage", "prefab_mypage", "MyPage", m_uiLayers[UILayerType.Common], false, true);
			yield return null;
			// When TutorialNaedoko(false) returns false, Naedoko opens first; otherwise the main
			// page opens.
			if(!SingleMonoBehaviour<LocalDataCacheManager>.GetInstance().TutorialNaedoko(false))
			{
				ShowPage<Naedoko>();
			}
			else
			{
				ShowPage<common.mypage.mypage.MyPage>();
			}

			// Measured from the start of _Load, not from Awake.
			Debug.Log("<color=#FF5E5E>Total load time:" + (Time.realtimeSinceStartup - time) + "</color>");
			SingleMonoBehaviour<GameInitialization>.GetInstance().longLoadingMediator.Hide();
			// Frees assets that the loading steps left unreferenced.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Turns off the GraphicRaycaster next to the CanvasScaler, so no UI under that canvas
		/// receives clicks until EnableUIEvent runs. Both methods go through the singleton instance
		/// rather than this object.
		/// </summary>
		public void DisableUIEvent()
		{
			SingleMonoBehaviour<MyPage>.GetInstance().myPageCanvasScaler.GetComponent<GraphicRaycaster> ().enabled = false;

		}

		public void EnableUIEvent()
		{
			SingleMonoBehaviour<MyPage>.GetInstance().myPageCanvasScaler.GetComponent<GraphicRaycaster> ().enabled = true;
		}

		/// <summary>
		/// Maps a page type to its sprite bundle, prefab bundle and prefab name, so GetPage and
		/// ShowPageByName can create pages when first needed. A type with no case creates nothing,
		/// and GetPage then returns null for it. Every page goes to the Common layer, inactive.
		/// </summary>
		private void InitPage(Type t)
		{
			if(t == typeof(Memorial))
			{
				InitPage<Memorial>("sprite_memorial", "prefab_memorial", "Memorial", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(MemorialDetail))
			{
				InitPage<MemorialDetail>("sprite_memorial", "prefab_memorial", "MemorialDetail", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(DepotTop))
			{
				InitPage<DepotTop>("sprite_depot", "prefab_depot", "DepotTop", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(DepotKohaiResult))
			{
				// This page and CarouselUI pass false for isBackPage, so showing them leaves the
				// pages beneath visible.
				InitPage<DepotKohaiResult>("sprite_depot", "prefab_depot", "DepotKohaiResult", m_uiLayers[UILayerType.Common], false, false);
			}
			else if(t == typeof(Naedoko))
			{
				InitPage<Naedoko>("sprite_naedoko", "prefab_naedoko", "Naedoko", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(Communication))
			{
				InitPage<Communication>("sprite_communication", "prefab_communication", "Communication", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(Coconet))
			{
				InitPage<Coconet>("sprite_coconet", "prefab_coconet", "Coconet", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(Shop))
			{
				InitPage<Shop>("sprite_shop", "prefab_shop", "Shop", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(Notice))
			{
				InitPage<Notice>("sprite_mypage", "prefab_notice", "Notice", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Rule))
            {
                InitPage<Rule>("sprite_mypage", "prefab_rule", "Rule", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Sct))
            {
                InitPage<Sct>("sprite_mypage", "prefab_sct", "Sct", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Privacypolicy))
            {
                InitPage<Privacypolicy>("sprite_mypage", "prefab_privacypolicy", "Privacypolicy", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Settlement))
            {
                InitPage<Settlement>("sprite_mypage", "prefab_settlement", "Settlement", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Credit))
            {
                InitPage<Credit>("sprite_mypage", "prefab_credit", "Credit", m_uiLayers[UILayerType.Common], false, true);
            }
            else if (t == typeof(Qa))
			{
				InitPage<Qa>("sprite_mypage", "prefab_qa", "Qa", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(CarouselUI))
			{
				InitPage<CarouselUI>("sprite_mypage", "prefab_carousel", "Carousel", m_uiLayers[UILayerType.Common], false, false);
			}
			else if(t == typeof(Profile))
			{
				InitPage<Profile>("sprite_profile", "prefab_profile", "Profile", m_uiLayers[UILayerType.Common], false, true);
			}
			else if(t == typeof(Achievement))
			{
				InitPage<Achievement>("sprite_mypage", "prefab_achievement", "Achievement", m_uiLayers[UILayerType.Common], false, true);
			}
		}

		/// <summary>
		/// Logs the seconds since Main.leaveTime, a value set outside this class.
		/// </summary>
		void Start()
		{
			Debug.Log("<color=#FF5E5E>" +(Time.realtimeSinceStartup - Main.leaveTime) + "</color>");
		}

		/// <summary>
		/// Logs the seconds since the previous call (or since Awake), then starts a new interval.
		/// </summary>
		void DebugTime()
		{
			Debug.Log("<color=yellow>" + (Time.realtimeSinceStartup - mTime ) + "</color>");
			mTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Closes every cached bundle with Unload(false), which leaves already loaded assets alive.
		/// A bundle that throws is logged, and the loop goes on to the next one.
		/// </summary>
		void OnDestroy()
		{
			foreach(AssetBundle ab in mLoadedAB.Values)
			{
				try
				{
					if(ab != null)
						ab.Unload(false);
				}
				catch(Exception e)
				{
					Debug.Log(e.Message);
				}
			}
			mLoadedAB.Clear();
		}


		/// <summary>
		/// Opens or reuses the bundle and returns all its assets of type T keyed by trimmed name,
		/// or null when the bundle cannot be opened. Only the bundle is cached: each call loads the
		/// assets from it again.
		/// </summary>
		private Dictionary<string,T> LoadAsset<T>(string abName)where T:UnityEngine.Object
		{
			AssetBundle ab = LoadOrGetAB(abName);

			if(ab == null)
				return null;
			
			T[] list = ab.LoadAllAssets<T>();

			Dictionary<string,T> dic = new Dictionary<string, T>();

			for(int i=0;i<list.Length;i++)
			{
				// GetCharacterVoice matches against these trimmed names. Dictionary.Add throws if
				// two assets share a trimmed name, for example "idle_1" and "idle_1 ".
				dic.Add(list[i].name.Trim(),list[i]);
			}

			return dic;
		}

		/// <summary>
		/// Works like the loop in LoadAsset but keeps names untrimmed; duplicate names throw here
		/// as well.
		/// </summary>
		public Dictionary<string,T> ArrayToDic<T>( T[] list) where T:UnityEngine.Object
		{
			Dictionary<string,T> dic = new Dictionary<string, T>();
			foreach(T t in list)
			{
				dic.Add(t.name,t);
			}
			return dic;
		}

		/// <summary>
		/// Creation order under container is the drawing order, because later UI siblings render
		/// over earlier ones: Bottom comes first and Top last. Bottom, Common, Movie, FontCommon,
		/// Top and Mask take input; MapSceneAbout, Fixed and UIEffect have raycasts and interaction
		/// turned off. A second call throws, because m_uiLayers.Add rejects existing keys.
		/// </summary>
		public void InitLayers()
		{
			Debug.Log ("InitLayers");
            Transform tfBottom = this.AddALayer("UILayer_Bottom", container, true);
            m_uiLayers.Add(UILayerType.Bottom, tfBottom);
            
            Transform tfMapSceneAbout = this.AddALayer("UILayer_MapSceneAbout", container, false);
			m_uiLayers.Add(UILayerType.MapSceneAbout, tfMapSceneAbout);
			
			Transform tfFixed = this.AddALayer("UILayer_Fixed", container, false);
			m_uiLayers.Add(UILayerType.Fixed, tfFixed);

			Transform tfCommon = this.AddALayer("UILayer_Common",container);
			m_uiLayers.Add(UILayerType.Common, tfCommon);

			Transform tfMovie = this.AddALayer("UILayer_Movie",container);
			m_uiLayers.Add(UILayerType.Movie, tfMovie);

			Transform tfFontCommon = this.AddALayer("UILayer_FontCommon", container);
			m_uiLayers.Add(UILayerType.FontCommon, tfFontCommon);

			Transform tfUIEffect = this.AddALayer("UIEffectLayer", container, false);
			m_uiLayers.Add(UILayerType.UIEffect, tfUIEffect);

			Transform tfTop = this.AddALayer("UILayer_Top", container);
			m_uiLayers.Add(UILayerType.Top, tfTop);

			Transform tfMask = this.AddALayer("UILayer_Mask", mask);
			m_uiLayers.Add(UILayerType.Mask, tfMask);
		}

		/// <summary>
		/// Creates an empty layer under parent on the "UI" physics layer. The two edge calls leave
		/// zero size and zero offset, so switching the anchors to (0,0)-(1,1) afterwards makes it
		/// cover the parent exactly. mouseEventable sets the CanvasGroup's raycast blocking and
		/// interactability, which also apply to every child.
		/// </summary>
		private Transform AddALayer(string name,Transform parent,bool mouseEventable = true)
		{
			GameObject go = new GameObject(name);
			go.layer = LayerMask.NameToLayer("UI");
			RectTransform rt = go.AddComponent<RectTransform>();
			go.transform.SetParent(parent);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
			CanvasGroup cg = go.AddComponent<CanvasGroup>();
			cg.blocksRaycasts = mouseEventable;
			cg.interactable = mouseEventable;

			rt.anchorMin = new Vector2(0,0);
			rt.anchorMax = new Vector2(1,1);

			return go.transform;
		}

		/// <summary>
		/// Builds the key the same way GetAnimationAbName does: target type Flower, id 12 and
		/// animation 3 give "flower_12_3". The indexer throws KeyNotFoundException unless
		/// LoadAnimations loaded that name.
		/// </summary>
		public AnimationCachedData GetAnimationData(int target_type,int target_id,int animation_id)
		{
			string superAbName = GetSuperAnimationAbName(target_type,target_id);

			superAbName = superAbName + "_" + animation_id;
			Debug.Log("superAbName:" + superAbName);
			return cached_animation_group[superAbName];
		}

		/// <summary>
		/// Releases with realUnload set to true, which also destroys the objects loaded from these
		/// bundles.
		/// </summary>
		public void UnloadAnimations()
		{
			foreach(string abName in cached_animation_group.Keys)
			{
				ReleaseAB(abName,true);
			}
			cached_animation_group.Clear();
		}

		/// <summary>
		/// Makes the cache match the request: bundles not asked for are released first, then
		/// missing ones are loaded. A name repeated in the request is loaded only once because of
		/// the ContainsKey check.
		/// </summary>
		public void LoadAnimations(List<AnimationRequestData> animations)
		{
			List<string> abNames = GetAnimationAbNames(animations);
			//毎回　SuperAbNameを生成し直すので、
			//cached_animation_groupがnullになることが発生するのでcheck
			if(cached_animation_group == null)
			{
				cached_animation_group = new Dictionary<string, AnimationCachedData>();
			}
			ReleaseUnUsedAnimation(abNames);
			for(int i = 0;i < abNames.Count;i ++)
			{
				if(!cached_animation_group.ContainsKey(abNames[i]))
				{
					AnimationCachedData data = LoadAnimation(abNames[i]);
					cached_animation_group.Add(abNames[i],data);
				}
			}
		}

		/// <summary>
		/// Opens the bundle through the instance cache and parses the TextAsset named after the
		/// bundle plus "_json". If no asset matches, animationDetails stays unset and only an error
		/// is logged; the bundle is still returned in data.ab.
		/// </summary>
		private AnimationCachedData LoadAnimation(string abName)
		{
			AnimationCachedData data = new AnimationCachedData();

			bool isStream = false;

			// For the bundle name "seed_3_2", the text asset looked for is "seed_3_2_json".
			string jsonPath = abName + "_json";

			AssetBundle anim_ab = SingleMonoBehaviour<MyPage>.GetInstance().LoadOrGetAB(abName,isStream);

			Debug.Log(anim_ab);

			TextAsset[] assets = anim_ab.LoadAllAssets<TextAsset>();
			TextAsset asset = null;

			foreach(var t in assets)
			{
				if(t.name == jsonPath )
				{
					asset = t;
					break;
				}
			}

			if(asset != null)
			{
				data.animationDetails = GetOrderedDetailDic(asset.text);
			}
			else
			{
				Debug.LogError("json:"+asset);
			}

			data.ab = anim_ab;

			return data;
		}

		/// <summary>
		/// Groups the parsed entries by sub_animation_id and orders each group with
		/// AnimationController.GetOrderedDetails. An id of 0 is rewritten to 1 before grouping, so
		/// ids 0 and 1 share a group. Entries whose IsEmpty is true are dropped after that rewrite.
		/// </summary>
		private Dictionary<int,List<List<AnimationDetailJson.AnimationDetailData>>> GetOrderedDetailDic(string json)
		{
			AnimationDetailJson model = JsonUtility.FromJson<AnimationDetailJson>(json);
			Dictionary<int,List<AnimationDetailJson.AnimationDetailData>> dic = new Dictionary<int, List<AnimationDetailJson.AnimationDetailData>>();

			for(int i = 0; i < model.data.Length;i ++)
			{
				if(model.data[i].sub_animation_id == 0)
				{
					// The new value is written back into the parsed model, not only used as the
					// key.
					model.data[i].sub_animation_id = 1;
				}
				if(model.data[i].IsEmpty())
					continue;
				if(!dic.ContainsKey(model.data[i].sub_animation_id))
				{
					dic.Add(model.data[i].sub_animation_id,new List<AnimationDetailJson.AnimationDetailData>());
				}
				dic[model.data[i].sub_animation_id].Add(model.data[i]);
			}

			Dictionary<int,List<List<AnimationDetailJson.AnimationDetailData>>> dic_2 = new Dictionary<int, List<List<AnimationDetailJson.AnimationDetailData>>>();

			foreach(int t in dic.Keys)
			{
				dic_2.Add(t,AnimationController.GetOrderedDetails(dic[t]));
			}
			return dic_2;
		}

		/// <summary>
		/// Sorts with the detail type's own comparison, then splits the entries into lists that
		/// each share one order_id. The sort happens in place on the caller's list.
		/// </summary>
		private List<List<AnimationDetailJson.AnimationDetailData>> GetOrderedDetails(List<AnimationDetailJson.AnimationDetailData> details)
		{
			List<List<AnimationDetailJson.AnimationDetailData>> a_details = new List<List<AnimationDetailJson.AnimationDetailData>> ();
			details.Sort();
			a_details = new List<List<AnimationDetailJson.AnimationDetailData>>();
			Dictionary<int,List<AnimationDetailJson.AnimationDetailData>> dic = new Dictionary<int, List<AnimationDetailJson.AnimationDetailData>>();

			foreach(AnimationDetailJson.AnimationDetailData des in details)
			{
				if(!dic.ContainsKey(des.order_id))
					dic.Add(des.order_id,new List<AnimationDetailJson.AnimationDetailData>());
				
				dic[des.order_id].Add(des);
			}
			// Each inner list keeps its entries in sorted order.
			a_details.AddRange(dic.Values);

			return a_details;
		}

		/// <summary>
		/// Flattens the requests into bundle names, one for each requested animation id.
		/// </summary>
		private List<string> GetAnimationAbNames(List<AnimationRequestData> animations)
		{
			List<string> abNames = new List<string>();
			for(int i = 0;i < animations.Count;i ++)
			{
				abNames.AddRange(GetAnimationAbName(animations[i]));
			}
			return abNames;
		}

		private List<string> GetAnimationAbName(AnimationRequestData animationData)
		{
			List<string> abNames = new List<string>();
			string superAbName = GetSuperAnimationAbName(animationData.target_type,animationData.target_id);
			for(int i = 0; i < animationData.animation_ids.Count; i++)
			{
				string abName = superAbName + "_" + animationData.animation_ids[i];
				abNames.Add(abName);
			}
			return abNames;

		}

		/// <summary>
		/// Gives a prefix from the target type plus the id; for example, Seeding with id 7 gives
		/// "seeding_7". Any other type gives an empty string, so callers build names such as "_3".
		/// </summary>
		private string GetSuperAnimationAbName(int target_type,int target_id)
		{
			string abName = string.Empty;
			switch(target_type)
			{
				case (int)TargetType.Seed:
					abName = "seed"+"_"+target_id;
					break;
				case (int)TargetType.Seeding:
					abName = "seeding"+"_"+target_id;
					break;
				case (int)TargetType.Flower:
					abName = "flower"+"_"+target_id;
					break;
			}
			return abName;
		}

		/// <summary>
		/// Keys are collected first and removed after the loop, because removing from
		/// cached_animation_group while iterating its Keys throws InvalidOperationException.
		/// </summary>
		private void ReleaseUnUsedAnimation(List<string> abNames)
		{
			List<string> needReleasedKeys = new List<string>();
			if(cached_animation_group.Count > 0)
			{
				foreach(string key in cached_animation_group.Keys)
				{
					if(!abNames.Contains(key))
					{
						needReleasedKeys.Add(key);
						ReleaseAB(key,true);
					}
				}
				//残っているAnimationAbを削除
				for(int i = 0; i <needReleasedKeys.Count; i++)
				{
					cached_animation_group.Remove(needReleasedKeys[i]);
				}
			}
		}

		/// <summary>
		/// Returns the cached bundle, or opens name + ".assetbundle" through AssetBundleLoader and
		/// caches it. An empty name gives null. A failed open is not cached, so the next call tries
		/// again.
		/// </summary>
		public  AssetBundle LoadOrGetAB(string abName,bool isStream = false)
		{
			Debug.Log(abName);
			if (string.IsNullOrEmpty(abName))
			{
				return null;
			}

			if(!mLoadedAB.ContainsKey(abName))
			{
				AssetBundle ab = AssetBundleLoader.LoadFromFile(isStream,abName,".assetbundle");

				if(ab != null)
					mLoadedAB.Add(abName,ab);
				return ab;
			}

			return mLoadedAB[abName];
		}


		/// <summary>
		/// With realUnload false the bundle closes but objects already loaded from it survive; with
		/// true those objects are destroyed as well. The unused-asset sweep and a full GC.Collect
		/// run on every call, even when the name was not cached.
		/// </summary>
		public void ReleaseAB(string abName,bool realUnload = false)
		{
			if(mLoadedAB.ContainsKey(abName))
			{
				if(mLoadedAB[abName]!=null)
				{
					mLoadedAB[abName].Unload(realUnload);
				}
				mLoadedAB.Remove(abName);
			}
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
			
		/// <summary>
		/// Returns null when the id is not in illustrationDic or its sprite is missing from the
		/// bundle. Loading a different bundle here replaces sprite_illustrations for every caller.
		/// </summary>
		public Sprite GetIllustration(int id)
		{
			IllustrationJson.IllustrationData data;
			Sprite sprite = null;

			if(SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic.TryGetValue(id,out data))
			{
				LoadIllustration(data);
				sprite_illustrations.TryGetValue(data.name, out sprite);
			}

			return sprite;
		}

		public Sprite GetIllustration(IllustrationJson.IllustrationData illustrationData)
		{
			Sprite sprite = null;

			LoadIllustration(illustrationData);
			sprite_illustrations.TryGetValue(illustrationData.name, out sprite);

			return sprite;
		}
			
		/// <summary>
		/// A target_id containing '|' never counts as a home-screen illustration. Otherwise the
		/// result is true exactly when action_type is not in illustrationActions.
		/// </summary>
		public bool IsMyPageIllustration(IllustrationJson.IllustrationData illustrationData)
		{
			Debug.Log("illustrationData.action_type:"+illustrationData.action_type);
			if(illustrationData.target_id.IndexOf('|') != -1)
			{
				return false;
			}
			return !illustrationActions.Contains(illustrationData.action_type);
		}

		public bool IsCommunicationIllustration(IllustrationJson.IllustrationData illustrationData)
		{
			return illustrationActions.Contains(illustrationData.action_type);
		}

		/// <summary>
		/// Uses the planter at CurrentPlantID; see GetCurrentPlanter.
		/// </summary>
		public Sprite GetIllustrationByAction(CharacterAcitonType actionType)
		{
			PlanterInfo info = GetCurrentPlanter();

			return GetIllustrationByAction(info.target_type,info.target_id,actionType);
		}

		/// <summary>
		/// Reads the illustration data first so it can be queued and flushed to the server, then
		/// loads and returns the sprite for the current planter.
		/// </summary>
		public Sprite GetAndSaveIllustrationByAction(CharacterAcitonType actionType)
		{
			IllustrationJson.IllustrationData illustrationData = null;
			GetIllustrationByAction(GetCurrentPlanter().target_type,GetCurrentPlanter().target_id,actionType,out illustrationData);
			AddAndSaveIllustrationMemorial(illustrationData);
			return GetIllustrationByAction(actionType);
		}


		/// <summary>
		/// Returns null, and leaves illustrationData null, when the plant or its action has no
		/// illustration. When is_memorial is 1, each call appends an Illustration entry straight to
		/// preSendMemorialDatas; PreparedMemorialToServer later drops any entry the player already
		/// holds.
		/// </summary>
		public Sprite GetIllustrationByAction(int target_type, int target_id, CharacterAcitonType actionType,out IllustrationJson.IllustrationData illustrationData)
		{
			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			Debug.Log(target_type+"||"+target_id);
			Sprite sprite = null;
			illustrationData = null;

			if(data != null && data.actionIllustrationDic != null && data.actionIllustrationDic.TryGetValue((int)actionType,out illustrationData))
			{
				Debug.Log(illustrationData.assetbundle_name + "||"+illustrationData.name);
				Debug.Log(illustrationData.target_id+"||"+target_id+"||"+illustrationData.id);
				LoadIllustration(illustrationData);
				sprite_illustrations.TryGetValue(illustrationData.name, out sprite);
				if(illustrationData.is_memorial == 1)
				{
					MemorialSaveData memorialSaveData = new MemorialSaveData();
					memorialSaveData.mode = (int)MemorialType.Illustration;
					memorialSaveData.m_id = illustrationData.id;
					preSendMemorialDatas.Add(memorialSaveData);
				}
			}
			return sprite;
		}

		public Sprite GetIllustrationByAction(int target_type, int target_id, CharacterAcitonType actionType)
		{
			IllustrationJson.IllustrationData data;
			return GetIllustrationByAction(target_type, target_id, actionType, out data);
		}

		public IllustrationJson.IllustrationData GetIllustrationDataByAction(CharacterAcitonType actionType)
		{
			return GetIllustrationDataByAction(GetCurrentPlanter().target_type,GetCurrentPlanter().target_id,actionType);
		}

		/// <summary>
		/// Lookup only: loads no bundle and queues no memorial.
		/// </summary>
		public IllustrationJson.IllustrationData GetIllustrationDataByAction(int target_type, int target_id, CharacterAcitonType actionType)
		{
			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			IllustrationJson.IllustrationData idata = null;
			if(data != null && data.actionIllustrationDic != null)
			{
				if(data.actionIllustrationDic.TryGetValue((int)actionType,out idata))
				{
					return idata;
				}
			}
			return null;
		}

		/// <summary>
		/// Keeps one illustration bundle open at a time. When switching from bundle A to bundle B,
		/// B's sprites are loaded first and then A is released with Unload(false), so sprites
		/// already handed out from A stay valid. The same name, or an empty one, changes nothing.
		/// </summary>
		private void LoadIllustration(IllustrationJson.IllustrationData data)
		{
			if(!string.IsNullOrEmpty(data.assetbundle_name) && mPreIllustrationAbName != data.assetbundle_name)
			{
				sprite_illustrations = LoadAsset<Sprite>(data.assetbundle_name);
				if(!string.IsNullOrEmpty(mPreIllustrationAbName))
				{
					ReleaseAB(mPreIllustrationAbName);
				}
				mPreIllustrationAbName = data.assetbundle_name;
			}
		}

		/// <summary>
		/// Reloads the banner sprites whenever animationBannerAB is null; after the first call the
		/// bundle itself comes from the LoadOrGetAB cache. An unknown name gives null.
		/// </summary>
		public Sprite GetAnimationBanner(string bannerName)
		{
			if(animationBannerAB == null)
			{
				sprite_animation_banners = LoadAsset<Sprite>("sprite_animation_banner");
			}
			Sprite sprite = null;
			if(sprite_animation_banners.ContainsKey(bannerName))
			{
				sprite = sprite_animation_banners[bannerName];
			}
			return sprite;
		}

		public Sprite GetIllustrationIcon(string iconName)
		{
			if(illustrationIconAB == null)
			{
				sprite_illustration_icons = LoadAsset<Sprite>("sprite_illustration_icon");
			}
			Sprite sprite = null;
			if(sprite_illustration_icons.ContainsKey(iconName))
			{
				sprite = sprite_illustration_icons[iconName];
			}
			return sprite;
		}

		/// <summary>
		/// Icon names are "illustration_" + id, so id 7 looks up "illustration_7".
		/// </summary>
		public Sprite GetIllustrationIcon(int id)
		{
			if(illustrationIconAB == null)
			{
				sprite_illustration_icons = LoadAsset<Sprite>("sprite_illustration_icon");
			}
			string iconName = "illustration_" + id;
			Sprite sprite = null;
			if(sprite_illustration_icons.ContainsKey(iconName))
			{
				sprite = sprite_illustration_icons[iconName];
			}
			return sprite;
		}

		/// <summary>
		/// Unknown status values fall back to idle.
		/// </summary>
		private AnimationName GetStatus(int status)
		{
			switch(status)
			{
				case (int)CharacterStatusType.Idle:
					return AnimationName.idle;
				case (int)CharacterStatusType.Ill:
					return AnimationName.ill;
				case (int)CharacterStatusType.Sleep:
					return AnimationName.sleep;
			}
			return AnimationName.idle;
		}

		/// <summary>
		/// Keeps one bundle of static sprites, the plant's own assetbundle, and swaps it when a
		/// different plant needs another bundle; the old one is released before the new one loads.
		/// The sprite name is the status animation plus the id, so Sleep with id 4 gives "sleep_4".
		/// Returns null when that sprite is absent.
		/// </summary>
		public Sprite GetStaticCharaSpriteNoCached(int target_type, int target_id, int status)
		{
			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			if(mPreStaticCharaAbName != data.assetbundle)
			{
				//save space
				if(!string.IsNullOrEmpty(mPreStaticCharaAbName))
				{
					ReleaseAB(mPreStaticCharaAbName);
				}
				mPreStaticCharaAbName = data.assetbundle;
				mPreStaticCharaSprites = LoadAsset<Sprite>(mPreStaticCharaAbName);
			}

			string name = GetStatus(status).ToString() + "_" + target_id;
			Sprite sprite;
			if(mPreStaticCharaSprites.TryGetValue(name,out sprite))
			{
				return sprite;
			}
			return null;
		}

		public Sprite GetStaticCharaSprite(int target_type, int target_id, int status)
		{
			return GetStaticCharaSprite(target_type, target_id, GetStatus(status));
		}

		/// <summary>
		/// Picks the bundle by target type. Seed, Seeding and Flower always use their fixed
		/// sprite_static bundles; only other types use the plant's own assetbundle, with the flower
		/// bundle as the fallback for an empty name. Bundles stay cached in mLoadedStaticCharaAb.
		/// </summary>
		private Sprite GetStaticCharaSprite(int target_type, int target_id, AnimationName anim)
		{
			Debug.Log("target_type:"+target_type +"||target_id:"+target_id+"||"+anim);

			if(mLoadedStaticCharaAb == null)
			{
				mLoadedStaticCharaAb = new Dictionary<string, Dictionary<string, Sprite>> ();
			}

			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			string abName = data.assetbundle;

			switch(target_type)
			{
				case (int)TargetType.Seed:
					abName = "sprite_static_seed_1";
					break;
				case (int)TargetType.Seeding:
					abName = "sprite_static_seeding_1";
					break;
				case (int)TargetType.Flower:
					abName = "sprite_static_flower_1";
					break;
			}
			if(string.IsNullOrEmpty(abName))
			{
				abName = "sprite_static_flower_1";
			}
			Debug.Log("abName:"+abName);
			if(!mLoadedStaticCharaAb.ContainsKey(abName))
			{
				mLoadedStaticCharaAb.Add(abName, LoadAsset<Sprite>(abName));
			}
			string spriteName = string.Empty;
			// Idle seedlings and idle flowers use a status sprite; every other case uses the
			// animation name plus the id. Flower 8 idle gives "flower_8_status", and Flower 8 ill
			// gives "ill_8". Any other type leaves the name empty, and the result is null.
			switch(target_type)
			{
				case (int)TargetType.Seed:
					spriteName = anim.ToString() +"_"+target_id;
					break;
				case (int)TargetType.Seeding:
					spriteName = anim.ToString() +"_"+target_id;
					if(anim == AnimationName.idle)
					{
						spriteName = "seeding_" + target_id + "_status";
					}
					break;
				case (int)TargetType.Flower:
					spriteName = anim.ToString() +"_"+target_id;
					if(anim == AnimationName.idle)
					{
						spriteName = "flower_" + target_id + "_status";
					}
					break;
			}
			if(mLoadedStaticCharaAb.ContainsKey(abName))
			{
				Dictionary<string,Sprite> sprites = mLoadedStaticCharaAb[abName];
				if(sprites.ContainsKey(spriteName))
				{
					return sprites[spriteName];
				}
			}
			return null;
		}

		/// <summary>
		/// Preloads the sprite bundle for every planter that holds a plant (target_type above 0),
		/// skipping null entries and bundles already cached.
		/// </summary>
		private void LoadCachedStaticCharaSprites()
		{
			if(mLoadedStaticCharaAb == null)
			{
				mLoadedStaticCharaAb = new Dictionary<string, Dictionary<string, Sprite>> ();
			}

			List<string> abNames = new List<string>();
			foreach(PlanterInfo info in Model.GetInstance.UPDATE_INFO.planter_list)
			{
				if(info == null)
				{
					continue;
				}
				if(info.target_type <= 0)
				{
					continue;
				}
				int target_type = info.target_type;
				int target_id = info.target_id;
				BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
				abNames.Add(data.assetbundle);

			}
				
			foreach(string abName in abNames)
			{
				if(!mLoadedStaticCharaAb.ContainsKey(abName))
				{
					mLoadedStaticCharaAb.Add(abName, LoadAsset<Sprite>(abName));
				}
			}
		}

		/// <summary>
		/// Seed ids 2 to 6 are first remapped to 5, 9, 11, 13 and 15; then any even id drops to the
		/// odd id below it. So Seed id 3 becomes 9 and gives "base_chara_frame_chara9", and a
		/// Flower with id 4 becomes 3. Both icon types share the same sprite prefix.
		/// </summary>
		public Sprite GetCharacterBack(BackSpriteType type,int id,int target_type)
		{
			if(target_type == (int)TargetType.Seed)
			{
				switch(id)
				{
					case 2:
						id = 5;
						break;
					case 3:
						id = 9;
						break;
					case 4:
						id = 11;
						break;
					case 5:
						id = 13;
						break;
					case 6:
						id = 15;
						break;
				}
			}

			//id 1,3,5 is good
			//2,4 is same with 1,3
			if(id % 2 == 0)
			{
				id = id - 1;
			}
			switch(type)
			{
				case BackSpriteType.NormalIcon:
					return GetCharacterBackSprite("base_chara_frame_chara",id);
				case BackSpriteType.AnimationIcon:
					return GetCharacterBackSprite("base_chara_frame_chara",id);
				case BackSpriteType.IllustBack:
					return GetCharacterBackSprite("illustration_backs",id);
			}
			return null;
		}

		/// <summary>
		/// Unknown types give null; the private overload supplies the fallback sprite.
		/// </summary>
		public Sprite GetHeadIcon(HeadSpriteType type,int id)
		{
			switch(type)
			{
			case HeadSpriteType.Corm:
				return GetHeadIcon("tanetama_", id);
			case HeadSpriteType.Seed:
				return GetHeadIcon("common_seed_",id);
			case HeadSpriteType.Seeding:
				return GetHeadIcon("common_seeding_",id);
			case HeadSpriteType.Flower:
				return GetHeadIcon("common_flower_",id);
			}
			return null;
		}
			

		/// <summary>
		/// Returns the sprite named by the item's image_resource in sprite_commons, or null if the
		/// item or the sprite is unknown.
		/// </summary>
		public Sprite GetItemSprite(int itemId)
		{
			if(SingleMonoBehaviour<JsonManager>.GetInstance().itemDic.ContainsKey(itemId))
			{
				ItemJson.ItemData data = SingleMonoBehaviour<JsonManager>.GetInstance().itemDic[itemId];
				if(sprite_commons.ContainsKey(data.image_resource))
				{
					return sprite_commons[data.image_resource];
				}
			}
			return null;
		}

		/// <summary>
		/// Looks the sprite up in the bundle on every call rather than through a dictionary. Id 3
		/// asks for "planter_soil_3" and falls back to "planter_soil_0". _Load normally has the
		/// bundle cached already.
		/// </summary>
		public Sprite GetSoilSprite(int id)
		{
			string name = "planter_soil"+"_"+id;
			AssetBundle ab = LoadOrGetAB("sprite_planter");
			if(ab.Contains(name))
				return ab.LoadAsset<Sprite>(name);
			return ab.LoadAsset<Sprite>("planter_soil_"+0);
		}

		/// <summary>
		/// Same pattern as GetSoilSprite: "MP_planter_color_" + id, with colour 0 as the fallback.
		/// </summary>
		public Sprite GetMPPlanterSprite(int id)
		{
			Debug.Log("GetMPPlanterSprite");
			string name = "MP_planter"+"_"+"color"+"_"+id;
			AssetBundle ab = LoadOrGetAB("sprite_planter");
			if(ab.Contains(name))
				return ab.LoadAsset<Sprite>(name);
			return ab.LoadAsset<Sprite>("MP_planter_color_"+ 0);
		}

		/// <summary>
		/// Same pattern: "planter_color_" + id, falling back to "planter_color_0".
		/// </summary>
		public Sprite GetNormalPlanterSprite(int id)
		{
			string name = "planter"+"_"+"color"+"_"+id;
			AssetBundle ab = LoadOrGetAB("sprite_planter");
			if(ab.Contains(name))
				return ab.LoadAsset<Sprite>(name);
			return ab.LoadAsset<Sprite>( "planter"+"_"+"color"+"_"+ 0);
		}

		/// <summary>
		/// Releases the previous animation's bundle before loading the new one, even when the id is
		/// the same, in which case the same bundle is opened again.
		/// </summary>
		public Dictionary<string,Sprite> LoadAnimationSprites(int animId)
		{
			if(mCurrentAnim != null &&!string.IsNullOrEmpty(mCurrentAnim.assetbundle))
			{
				ReleaseAB(mCurrentAnim.assetbundle);
			}
			AnimationJson.AnimationData data = SingleMonoBehaviour<JsonManager>.GetInstance().animationDic[animId];
			Dictionary<string, Sprite> dic = LoadAsset<Sprite>(data.assetbundle);
			mCurrentAnim = data;
			return dic;
		}


		/// <summary>
		/// Does nothing unless type or id differs from the stored pair. The previous character's
		/// sprite, voice and cut-in bundles are released through that character's plant data before
		/// the pair is overwritten. Only the new cut-in sprites are then loaded; voices load later
		/// in PlayVoice. Both fields start at 0, so a first call with 0 and 0 does nothing.
		/// </summary>
		public void LoadCharacter(int type,int id)
		{
			if(mCurrentCharacterType != type || mCurrentCharacterId != id)
			{
				BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(mCurrentCharacterType,mCurrentCharacterId);
				if(data != null)
				{
					if(!string.IsNullOrEmpty(data.assetbundle))
					{
						ReleaseAB(data.assetbundle);
					}
					if(!string.IsNullOrEmpty(data.voice_assetbundle))
					{
						ReleaseAB(data.voice_assetbundle);
					}
					if(!string.IsNullOrEmpty(data.cutin_assetbundle))
					{
						ReleaseAB(data.cutin_assetbundle);
					}
				}

				mCurrentCharacterType = type;
				mCurrentCharacterId = id;

				BaseSeedSeedingFlowerData newData = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(type,id);

				if(null != newData)
				{
					sprite_cutin_character = LoadAsset<Sprite>(newData.cutin_assetbundle);
				}
			}
		}

		/// <summary>
		/// Returns 0 when the clip is not in the voice bundle currently loaded; this method does
		/// not load a bundle.
		/// </summary>
		public float GetVoiceLengthByActionType(CharacterAcitonType actionType)
		{
			VoiceJson.VoiceData data = GetVoiceByAction(actionType);
			return GetCharacterVoiceLength(data);
		}

		public float GetCharacterVoiceLength(VoiceJson.VoiceData voiceData)
		{
			AudioClip clip = GetCharacterVoice(voiceData.name);
			if(clip == null)
			{
				return 0f;
			}
			return clip.length;
		}

		/// <summary>
		/// Trims the name to match the trimmed keys built by LoadAsset. Returns null when no voice
		/// bundle is loaded or the name is absent.
		/// </summary>
		private AudioClip GetCharacterVoice(string name)
		{
			AudioClip clip;
			if(voice_character != null && voice_character.TryGetValue(name.Trim(),out clip))
			{
				return clip;
			}
			return null;
		}

		/// <summary>
		/// The clips stay usable even though _Load released the voice_bgm bundle with
		/// Unload(false). An unknown name does nothing.
		/// </summary>
		public void PlayBGMVoice(string name)
		{
			if(voice_bgm.ContainsKey(name))
			{
				AudioClip clip = voice_bgm[name];
				if(clip != null)
				{
					SingleMonoBehaviour<SoundManager>.GetInstance().PlayBGM(clip);
					Resources.UnloadUnusedAssets();
				}
			}
		}

		public void PlaySEVoiceDelay(string name,float delay)
		{
			StartCoroutine(_PlaySEVoiceDelay(name,delay));
		}

		/// <summary>
		/// WaitForSeconds uses scaled time, and the coroutine stops if this object is disabled or
		/// destroyed before it ends.
		/// </summary>
		private IEnumerator _PlaySEVoiceDelay(string name,float delay)
		{
			yield return new WaitForSeconds(delay);
			PlaySEVoice(name);
		}

		/// <summary>
		/// Returns the clip length in seconds, or 0 for an unknown name, so callers can use the
		/// result as a wait time.
		/// </summary>
		public float PlaySEVoice(string name)
		{
			Debug.Log("<color=yellow>"+name+"</color>");
			float length = 0f;
			if(voice_se.ContainsKey(name))
			{
				AudioClip clip = voice_se[name];
				if(clip != null)
				{
					SingleMonoBehaviour<SoundManager>.GetInstance().PlaySE(clip,VolumeType.SE,true);
					length = clip.length;
				}
			}
			return length;
		}

		/// <summary>
		/// Plays the voice defined by name
		/// </summary>
		/// <returns>The voice length.</returns>
		/// <param name="voiceData">Voice data.</param>
		public float PlayVoice(VoiceJson.VoiceData voiceData,bool needSave = true)
		{
			// A null voice gives 0, which callers can pass on as a delay.
			if(voiceData == null)
			{
				return 0f;
			}
			Debug.Log("<color=green>PlayVoice:"+voiceData.id+"|"+voiceData.action_type+"</color>");
			// When is_se is 1, the voice plays from voice_se and no memorial is saved; other
			// voices go through the character voice bundle.
			if(voiceData.is_se == 1)
			{
				return PlaySEVoice(voiceData.name);
			}
			else
			{
				// Only one character voice bundle is open at a time: a different assetbundle_name
				// releases the old bundle before loading the new one. The empty-name check covers
				// the first call, before any bundle is loaded.
				if(string.IsNullOrEmpty(mVoiceABName) || mVoiceABName != voiceData.assetbundle_name)
				{
					if(!string.IsNullOrEmpty(mVoiceABName))
					{
						ReleaseAB(mVoiceABName);
					}
					voice_character = LoadAsset<AudioClip>(voiceData.assetbundle_name);
					mVoiceABName = voiceData.assetbundle_name;
				}
				// needSave queues this voice as a memorial and flushes the queue, which also sends
				// anything else already waiting.
				if(needSave)
				{
					AddAndSaveVoiceMemorial(voiceData);
				}
				// Returns the clip length, or 0 if the clip is missing from the bundle.
				return PlayVoice(voiceData.name);
			}
		}

		/// <summary>
		/// Queues and then flushes: PreparedMemorialToServer sends every pending entry, not only
		/// this voice.
		/// </summary>
		public void AddAndSaveVoiceMemorial(VoiceJson.VoiceData voiceData)
		{
			AddVoiceMemorial(voiceData);
			PreparedMemorialToServer();
		}


		/// <summary>
		/// Runs action after delay seconds of scaled time; a null action only waits.
		/// </summary>
		public void PlayActionDelay(UnityAction action,float delay)
		{
			StartCoroutine(_PlayActionDelay(action,delay));
		}
		private IEnumerator _PlayActionDelay(UnityAction action,float delay)
		{
			yield return new WaitForSeconds(delay);
			if(action != null)
			{
				action();
			}
		}

		/// <summary>
		/// send is passed on to PlayVoice as needSave.
		/// </summary>
		public float PlayVoiceByAction(CharacterAcitonType actionType,bool send = true)
		{
			PlanterInfo info = GetCurrentPlanter();
			return PlayVoiceByAction(info.target_type,info.target_id,actionType,send);
		}
		public float PlayVoiceByAction(int target_type, int target_id, CharacterAcitonType actionType,out VoiceJson.VoiceData voiceData,bool send = true)
		{
			voiceData = GetVoiceByAction(target_type,target_id,actionType);
			if(voiceData != null)
			{
				return PlayVoice(voiceData,send);
			}
			return 0f; 
		}
		public float PlayVoiceByAction(int target_type, int target_id, CharacterAcitonType actionType,bool send = true)
		{
			VoiceJson.VoiceData data;
			return PlayVoiceByAction(target_type,target_id,actionType,out data,send);
		}

		public VoiceJson.VoiceData GetVoiceByAction(CharacterAcitonType actionType)
		{
			PlanterInfo info = GetCurrentPlanter();
			return GetVoiceByAction(info.target_type,info.target_id,actionType);
		}

		/// <summary>
		/// Returns null when the plant, its voice table or that action is missing.
		/// </summary>
		public VoiceJson.VoiceData GetVoiceByAction(int target_type, int target_id, CharacterAcitonType actionType)
		{
			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			VoiceJson.VoiceData vData = null;
			if(data == null || data.actionVoiceDic == null)
			{
				return null;
			}
			data.actionVoiceDic.TryGetValue((int)actionType,out vData);
			return vData;
		}

		public void PlayVoiceDelay(float delay,VoiceJson.VoiceData voiceData,bool needSave = true)
		{
			StartCoroutine(_PlayVoiceDelay(delay,voiceData,needSave));
		}

		private IEnumerator _PlayVoiceDelay(float delay,VoiceJson.VoiceData voiceData,bool needSave = true)
		{
			yield return new WaitForSeconds(delay);
			PlayVoice(voiceData,needSave);
		}


		public void PlayIllustration(CharacterAcitonType characterAcitonType,UnityAction action = null)
		{
			PlanterInfo info = GetCurrentPlanter();
			PlayIllustration(info.target_type,info.target_id,characterAcitonType,action);
		}

		/// <summary>
		/// Drops the pending memorials without sending them.
		/// </summary>
		public void ClearPreSendMemorial()
		{
			preSendMemorialDatas.Clear();
		}

		/// <summary>
		/// Queues an entry only when is_memorial is 1, get_at is 0 or less (never obtained), and no
		/// entry with the same mode and id is already waiting. The early return inside the loop is
		/// what skips a duplicate.
		/// </summary>
		public void AddIllustrationMemorial(IllustrationJson.IllustrationData illustrationData)
		{
			if(illustrationData != null)
			{
				if(illustrationData.is_memorial == 1)
				{
					if(IsNewMemorial(illustrationData))
					{
						MemorialSaveData memorialSaveData = new MemorialSaveData();
						memorialSaveData.mode = (int)MemorialType.Illustration;
						memorialSaveData.m_id = illustrationData.id;
						foreach(var v in preSendMemorialDatas)
						{
							if(v.mode == memorialSaveData.mode && v.m_id == memorialSaveData.m_id)
							{
								return;
							}
						}
						preSendMemorialDatas.Add(memorialSaveData);
					}
				}
			}
		}

		public void AddAndSaveIllustrationMemorial(IllustrationJson.IllustrationData illustrationData)
		{
			AddIllustrationMemorial(illustrationData);
			PreparedMemorialToServer();
		}

		public void PlayIllustrationVoice(IllustrationJson.IllustrationData illustrationData)
		{
			// Each inner list plays as its own sequence; all the sequences start in this call, so
			// they overlap.
			List<List<int>> voiceId = JsonManager.GetIllustrationVoiceIds(illustrationData.voice_id);
			foreach(var v in voiceId)
			{
				if(v != null && v.Count > 0)
				{
					StartCoroutine(_PlayVoice(v));
				}
			}
		}

		/// <summary>
		/// Plays the first id, waits for its clip length, then starts a new coroutine for the rest.
		/// Ids are removed from the list it was given, so the caller's list ends up empty. For [3,
		/// 5], voice 3 plays, and voice 5 plays after voice 3's length plus one frame. An unknown
		/// id is skipped after one frame. needSave is false here, so no memorial is queued.
		/// </summary>
		private IEnumerator _PlayVoice(List<int> voices)
		{
			int id = voices[0];
			voices.RemoveAt(0);
			VoiceJson.VoiceData vData;
			if(SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic.TryGetValue(id,out vData))
			{
				float delay = SingleMonoBehaviour<MyPage>.GetInstance().PlayVoice(vData,false);
				yield return new WaitForSeconds(delay);
			}
			yield return null;
			if(voices.Count > 0)
			{
				StartCoroutine(_PlayVoice(voices));
			}
		}

		/// <summary>
		/// Queues and flushes the illustration memorial, then gets the sprite and hands it to the
		/// cut-in player together with the completion action.
		/// </summary>
		private void PlayIllustration(int target_type, int target_id, CharacterAcitonType actionType,UnityAction action = null)
		{
			IllustrationJson.IllustrationData illustrationData;
			GetIllustrationByAction(target_type, target_id,actionType, out illustrationData);
			AddAndSaveIllustrationMemorial(illustrationData);
			Sprite sprite = GetIllustrationByAction(target_type, target_id, actionType);
			PlayIllustration(sprite,action);
		}

		private void PlayIllustration(Sprite sprite,UnityAction action = null)
		{
			SingleMonoBehaviour<GameInitialization>.GetInstance().cutIn.PlayIllustration(sprite,action);
		}

		public AnimationJson.AnimationData GetAnimationByAction(int target_type, int target_id, CharacterAcitonType actionType)
		{
			BaseSeedSeedingFlowerData data = SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData(target_type,target_id);
			AnimationJson.AnimationData aData = null;
			data.actionAnimationDic.TryGetValue((int)actionType,out aData);
			return aData;
		}

		/// <summary>
		/// Follows the same queue rules as AddIllustrationMemorial, with mode Animation; the data
		/// comes from the plant's actionAnimationDic.
		/// </summary>
		public void AddAnimationMemorial(int target_type, int target_id, CharacterAcitonType actionType)
		{
			AnimationJson.AnimationData animationData = SingleMonoBehaviour<MyPage>.GetInstance().GetAnimationByAction(target_type,target_id,actionType);
			Debug.Log(animationData);
			if(animationData != null)
			{
				if(animationData.is_memorial == 1)
				{
					if(IsNewMemorial(animationData))
					{
						MemorialSaveData memorialSaveData = new MemorialSaveData();
						memorialSaveData.mode = (int)MemorialType.Animation;
						memorialSaveData.m_id = animationData.id;
						foreach(var v in preSendMemorialDatas)
						{
							if(v.mode == memorialSaveData.mode && v.m_id == memorialSaveData.m_id)
							{
								return;
							}
						}
						preSendMemorialDatas.Add(memorialSaveData);
					}
				}
			}
		}

		/// <summary>
		/// Follows the same queue rules as AddIllustrationMemorial, with mode Voice.
		/// </summary>
		public void AddVoiceMemorial(VoiceJson.VoiceData voiceData)
		{
			if(voiceData != null)
			{
				if(voiceData.is_memorial == 1)
				{
					if(IsNewMemorial(voiceData))
					{
						MemorialSaveData memorialSaveData = new MemorialSaveData();
						memorialSaveData.mode = (int)MemorialType.Voice;
						memorialSaveData.m_id = voiceData.id;
						foreach(var v in preSendMemorialDatas)
						{
							if(v.mode == memorialSaveData.mode && v.m_id == memorialSaveData.m_id)
							{
								return;
							}
						}
						preSendMemorialDatas.Add(memorialSaveData);
					}
				}
			}
		}

		/// <summary>
		/// Only looks up the animation data into the out parameter; nothing is played here.
		/// </summary>
		public void PlayAnimation(CharacterAcitonType actionType,out AnimationJson.AnimationData animationData)
		{
			PlanterInfo info = GetCurrentPlanter();
			PlayAnimation(info.target_type,info.target_id,actionType,out animationData);
		}
		public void PlayAnimation(int target_type,int target_id,CharacterAcitonType actionType,out AnimationJson.AnimationData animationData)
		{
			animationData = GetAnimationByAction(target_type,target_id,actionType);
		}

		/// <summary>
		/// Records each entry locally before the request. It appends the entry to the player list
		/// for its mode and stamps get_at in JsonManager with the current local timestamp, so
		/// IsNewMemorial returns false for that item from then on. The list passed in becomes
		/// mMemorialSaveLogic.data, and action becomes its completion callback.
		/// </summary>
		public void MemorialToServer(List<MemorialSaveData>memorialObtainDatas,UnityAction action = null)
		{
			mMemorialSaveLogic.data = memorialObtainDatas;
			foreach(var v in memorialObtainDatas)
			{
				MemorialData data = new MemorialData();
				data.id = v.m_id;
				data.get_at = TimeUtil.GetCurrentLocalTimeStamp();
				switch(v.mode)
				{
					case (int)MemorialType.Voice:
						Model.GetInstance.UPDATE_INFO.player_voice_list.Add(data);
						SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic[data.id].get_at = data.get_at;
						break;
					case (int)MemorialType.Illustration:
						Model.GetInstance.UPDATE_INFO.player_illust_list.Add(data);
						SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic[data.id].get_at = data.get_at;
						break;
					case (int)MemorialType.Animation:
						Model.GetInstance.UPDATE_INFO.player_animation_list.Add(data);
						SingleMonoBehaviour<JsonManager>.GetInstance().animationDic[data.id].get_at = data.get_at;
						break;
				}
			}

			mMemorialSaveLogic.complete = action;

			mMemorialSaveLogic.SendAPI();
			Debug.Log("MemorialToServer");
		}

		/// <summary>
		/// Collects the ids the player already holds for each mode into sets, drops queued entries
		/// found in them, and sends the rest. When nothing is left, no request is made and action
		/// is never called.
		/// </summary>
		public void PreparedMemorialToServer(UnityAction action = null)
		{
			HashSet<int> preVoiceSaveDatas = new HashSet<int>();
			for(int i = 0; i < Model.GetInstance.UPDATE_INFO.player_voice_list.Count; i++)
			{
				preVoiceSaveDatas.Add(Model.GetInstance.UPDATE_INFO.player_voice_list[i].id);
			}
			HashSet<int> preIllustrationSaveDatas = new HashSet<int>();
			for(int j = 0; j < Model.GetInstance.UPDATE_INFO.player_illust_list.Count; j++)
			{
				preIllustrationSaveDatas.Add(Model.GetInstance.UPDATE_INFO.player_illust_list[j].id);
			}
			HashSet<int> preAnimationSaveDatas = new HashSet<int>();
			for(int k = 0; k < Model.GetInstance.UPDATE_INFO.player_animation_list.Count; k++)
			{
				preAnimationSaveDatas.Add(Model.GetInstance.UPDATE_INFO.player_animation_list[k].id);
			}
			// After RemoveAt, the next entry moves into slot i, so i is stepped back to check that
			// slot again. With queued entries A and B where A is already held: A is removed, i
			// goes to -1 and then 0, and B is checked.
			for(int i = 0; i < preSendMemorialDatas.Count; i++)
			{
				switch(preSendMemorialDatas[i].mode)
				{
					case (int)MemorialType.Voice:
						if(preVoiceSaveDatas.Contains(preSendMemorialDatas[i].m_id))
						{
							preSendMemorialDatas.RemoveAt(i);
							i -= 1;
						}
						break;
					case (int)MemorialType.Illustration:
						if(preIllustrationSaveDatas.Contains(preSendMemorialDatas[i].m_id))
						{
							preSendMemorialDatas.RemoveAt(i);
							i -= 1;
						}
						break;
					case (int)MemorialType.Animation:
						if(preAnimationSaveDatas.Contains(preSendMemorialDatas[i].m_id))
						{
							preSendMemorialDatas.RemoveAt(i);
							i -= 1;
						}
						break;
				}
			}
			// The queue is cleared right after the send call.
			if(preSendMemorialDatas.Count > 0)
			{
				MemorialToServer(preSendMemorialDatas,action);
				preSendMemorialDatas.Clear();
			}
		}

		/// <summary>
		/// True only for a memorial item never obtained: is_memorial is not 0 and get_at is 0 or
		/// less.
		/// </summary>
		public bool IsNewMemorial(VoiceJson.VoiceData voiceData)
		{
			if(voiceData == null)
			{
				return false;
			}
			if(voiceData.is_memorial == 0)
			{
				return false;
			}
			if(voiceData.get_at <= 0)
			{
				return true;
			}
			return false;
		}

		public bool IsNewMemorial(IllustrationJson.IllustrationData illustrationData)
		{
			if(illustrationData == null)
			{
				return false;
			}
			if(illustrationData.is_memorial == 0)
			{
				return false;
			}
			if(illustrationData.get_at <= 0)
			{
				return true;
			}
			return false;
		}

		public bool IsNewMemorial(AnimationJson.AnimationData animationData)
		{
			if(animationData == null)
			{
				return false;
			}
			if(animationData.is_memorial == 0)
			{
				return false;
			}
			if(animationData.get_at <= 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Plays from voice_character at the VOICE volume and returns the clip length, or 0 if the
		/// clip is missing.
		/// </summary>
		private float PlayVoice(string name)
		{
			float length = 0f;
			AudioClip clip = GetCharacterVoice(name);
			Debug.Log(clip+"");
			if(clip != null)
			{
				SingleMonoBehaviour<SoundManager>.GetInstance().Play(clip,VolumeType.VOICE);
				length = clip.length;
			}
			return length;
		}

		/// <summary>
		/// Corms use "tanetama_" + id, with "tanetama_1" as the fallback. Other types use prefix +
		/// id + "_icon", such as "common_seed_4_icon", and fall back to id 1. The fallback indexer
		/// throws if that sprite is missing too.
		/// </summary>
		private Sprite GetHeadIcon(string type,int id)
		{
			Sprite sprite;
			if(type == "tanetama_")
			{
				if(!sprite_headicons.TryGetValue((type + id),out sprite))
				{
					Debug.Log(type+"_"+1);
					sprite  = sprite_headicons["tanetama_1"];
				}
			}
			else
			{
				if(!sprite_headicons.TryGetValue(type + id + "_icon",out sprite))
				{
					Debug.Log(type+"_"+1);
					sprite  = sprite_headicons[type+"1"+"_icon"];
				}
			}
			return sprite;
		}

		/// <summary>
		/// The key is the prefix plus the id with no separator, such as "illustration_backs3".
		/// Unknown keys fall back to "base_chara_frame_white". The sprites are reloaded whenever
		/// characterBackAB is null.
		/// </summary>
		private Sprite GetCharacterBackSprite(string type,int id)
		{
			if(characterBackAB == null)
			{
				sprite_character_backs = LoadAsset<Sprite>("character_backs");
			}
			Sprite sprite;
			if(!sprite_character_backs.TryGetValue(type + id,out sprite))
			{
				Debug.Log(type+"_"+1);
				sprite  = sprite_character_backs["base_chara_frame_white"];
			}

			return sprite;
		}

		/// <summary>
		/// Stores the id in a field because the completion callback takes no arguments.
		/// ShowMultiPlanterIllustration, set as the completion callback, reads the id when it runs.
		/// </summary>
		public void PlayMultiPlanterIllustration(int illuId,int friendId)
		{
			PlanterEvent data = new PlanterEvent ();
			data.m_illust_id = illuId;
			data.friend_flower_id = friendId;
			mMultiPlanterIllustrationId = illuId;
			mPlanterEventLogic.planterEvent = data;
			mPlanterEventLogic.complete = ShowMultiPlanterIllustration;
			mPlanterEventLogic.SendAPI ();
		}

		/// <summary>
		/// Works only in debug builds: the A key shows a fixed multi-planter illustration, and the
		/// S key sends a tutorial status with mode 1.
		/// </summary>
		void Update()
		{
			if(!Debug.isDebugBuild)
				return;
			if(Input.GetKeyDown(KeyCode.A))
			{
				mMultiPlanterIllustrationId = 205;
				ShowMultiPlanterIllustration();
			}
			if(Input.GetKeyDown(KeyCode.S))
			{
				TutorialData data = new TutorialData();
				data.mode = 1;
				mTutorialLogic.data = data;
				mTutorialLogic.complete = ()=>{
					Debug.LogError("mTutorialLogic");
				};
				mTutorialLogic.SendAPI();
			}
		}

		/// <summary>
		/// Shares the single TutorialLogic and overwrites its data and callback on every call.
		/// </summary>
		public void SendTutorialStatus(int id)
		{
			TutorialData data = new TutorialData();
			data.mode = id;
			mTutorialLogic.data = data;
			mTutorialLogic.complete = ()=>{
				Debug.Log("mTutorialLogic");
			};
			mTutorialLogic.SendAPI();
		}

		/// <summary>
		/// Turns off notices on the main page, then plays the white transition with the
		/// illustration's serif group. One callback saves the memorial and opens
		/// IllustrationDialog; another plays the illustration's voices. A missing illustration only
		/// logs a warning, but notices are still turned off.
		/// </summary>
		private void ShowMultiPlanterIllustration()
		{
			GetPage<common.mypage.mypage.MyPage>().noticeEnable = false;

			IllustrationJson.IllustrationData illustrationData = null;

			SingleMonoBehaviour<JsonManager>.GetInstance().illustrationDic.TryGetValue(mMultiPlanterIllustrationId,out illustrationData);

			if(illustrationData != null)
			{
				List<SerifJson.SerifData> serifs = null;

				SingleMonoBehaviour<JsonManager>.GetInstance().serifDic.TryGetValue(illustrationData.serif_group_id,out serifs);

				SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play (()=>{
					SingleMonoBehaviour<MyPage>.GetInstance().AddAndSaveIllustrationMemorial(illustrationData);
					ShowDialog<IllustrationDialog>().ShowIllustration(illustrationData,false);

				},null,()=>{
					PlayIllustrationVoice(illustrationData);
				},serifs);
			}
			else
			{
				Debug.LogWarning("このイラストはありません！");
			}
		}

		#region UI
		
		/// <summary>
		/// Opens the sprite bundle first, then instantiates prefabName from the prefab bundle under
		/// parent, stretched to fill it the same way as in AddALayer. Returns null when the bundle
		/// or the prefab is missing.
		/// </summary>
		public GameObject InitUI(string spriteAB,string prefabAB,string prefabName,Transform parent,bool isActive)
		{
			LoadOrGetAB (spriteAB);
			AssetBundle ab = LoadOrGetAB (prefabAB);

			if(ab == null)
			{
				Debug.LogWarning(ab+" ab is not existing!");
				return null;
			}


			GameObject go = ab.LoadAsset<GameObject>(prefabName);
			if(go == null)
			{
				Debug.LogWarning(prefabName + " prefab is not existing!");
				return null;
			}
			// Deactivating the loaded prefab makes the instance start inactive, so its Awake runs
			// only when SetActive(isActive) activates it, after it has been parented and sized.
			go.SetActive(false);
			GameObject instance = Instantiate(go);
			RectTransform rt = instance.GetComponent<RectTransform>();
			instance.transform.SetParent(parent);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);

			rt.anchorMin = new Vector2(0,0);
			rt.anchorMax = new Vector2(1,1);
			instance.SetActive(isActive);
			return instance;
		}

		/// <summary>
		/// Pages keyed by their exact type, so a page is not found through a base or derived type.
		/// </summary>
		private Dictionary<Type,BasePage> mPages;

		/// <summary>
		/// Replaces InitUI's stretch with a centred 1080 by 1920 rect and registers the T component
		/// under typeof(T). isBackPage is stored as isClosePrepageOnOpen, which HideOther and _Back
		/// read. If the component is missing, the instance stays in the scene but is not
		/// registered.
		/// </summary>
		private void InitPage<T>(string spriteAB, string prefabAB, string prefabName, Transform parent, bool isActive,bool isBackPage)where T:BasePage
		{
			GameObject instance = InitUI(spriteAB,prefabAB,prefabName,parent,isActive);
			if(instance == null)
			{
				return;
			}
			RectTransform rt = instance.GetComponent<RectTransform>();
			if(rt != null)
			{
				rt.anchorMin = new Vector2(0.5f,0.5f);
				rt.anchorMax = new Vector2(0.5f,0.5f);
				rt.sizeDelta = new Vector2(1080,1920);
				rt.anchoredPosition3D = Vector3.zero;
			}

			T page = instance.GetComponent<T>();

			if(page == null)
			{
				Debug.LogWarning(typeof(T).ToString() + " is not existing on "+ prefabName);
				return;
			}
			page.isClosePrepageOnOpen = isBackPage;
			AddPage(page);
		}

		private void AddPage<T>(T t)where T:BasePage
		{
			// Add throws for a second page of the same type; GetPage's ContainsKey check limits
			// lazy creation to once per type.
			mPages.Add(typeof(T),t);
		}

		/// <summary>
		/// Creates the page on first request through InitPage(Type), then checks again because
		/// creation can fail, in which case the result is null.
		/// </summary>
		public T GetPage<T>()where T:BasePage
		{
			if(!mPages.ContainsKey(typeof(T)))
			{
				InitPage(typeof(T));
			}

			if(mPages.ContainsKey(typeof(T)))
			{
				return (T)mPages[typeof(T)];
			}
			return null;
		}

		/// <summary>
		/// Pages in the order they were shown, newest last; HideOther appends to it and _Back
		/// removes from the end.
		/// </summary>
		public List<BasePage>pageQueue = new List<BasePage>();
		BasePage mBackPage;
		BasePage mBasePage;

		/// <summary>
		/// Stores the page first because _Back takes no arguments; with whiteinout, _Back runs
		/// inside the transition callback.
		/// </summary>
		public void Back(BasePage p,bool whiteinout)
		{
			if(whiteinout)
			{
				mBackPage = p;
				SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(()=>{_Back();},WhiteOutInEnd);
			}
			else
			{
				mBackPage = p;
				_Back();
				WhiteOutInEnd();
			}
		}

		/// <summary>
		/// Empty; it only fills the end-callback argument of whiteInOut.Play.
		/// </summary>
		private void WhiteOutInEnd()
		{
			
		}

		/// <summary>
		/// Hides the page and removes it from the end of the queue while it is the last entry. It
		/// then shows pages from the new end backwards, stopping after the first one that closes
		/// earlier pages. For queue [A closes, B, C closes], going back from C removes C, shows B,
		/// then shows A and stops there, so A and B are both visible.
		/// </summary>
		private void _Back()
		{
			mBackPage.gameObject.SetActive(false);
			if(pageQueue != null && pageQueue.Count > 0)
			{
				// The loop also removes repeated trailing entries of the same page, which
				// HideOther leaves when a page is shown twice in a row.
				while(pageQueue.Count > 0)
				{
					BasePage bp = pageQueue[pageQueue.Count - 1];
					if(mBackPage == bp)
					{
						bp.gameObject.SetActive(false);
						pageQueue.Remove(bp);
					}
					else
					{
						break;
					}
				}
			}
			if(pageQueue != null && pageQueue.Count > 0)
			{
				for(int i = pageQueue.Count - 1;i >= 0;i--)
				{
					BasePage p = pageQueue[i];
					p.gameObject.SetActive(true);

					if(p.isClosePrepageOnOpen)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// mBasePage is set before HideOther runs, whether directly or as the transition callback.
		/// A null page only triggers the unused-asset sweep.
		/// </summary>
		public T ShowPage<T>(bool whiteoutin = false)where T:BasePage
		{
			T page = GetPage<T>();
			Debug.Log(page);
			if(page != null)
			{
				if(whiteoutin)
				{
					mBasePage = page;
					SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(HideOther,WhiteOutInEnd);
				}
				else
				{
					mBasePage = page;
					HideOther();
					WhiteOutInEnd();
				}
			}
			Resources.UnloadUnusedAssets();

			return page;
		}

		/// <summary>
		/// A page that closes earlier pages first hides every queued page. The page is then
		/// appended (even if already queued), activated, and moved toward the end of its siblings
		/// so it draws over them. action_back is cleared on every show.
		/// </summary>
		private void HideOther()
		{
			if(mBasePage.isClosePrepageOnOpen)
			{
				foreach(BasePage p in pageQueue)
				{
					p.gameObject.SetActive(false);
				}
			}
			pageQueue.Add(mBasePage);
			mBasePage.gameObject.SetActive(true);
			mBasePage.transform.SetSiblingIndex(99);

			mBasePage.action_back = null;
		}

		/// <summary>
		/// GetPage may create the page only to hide it; the queue is not changed.
		/// </summary>
		public T HidePage<T>() where T:BasePage
		{
			T page = GetPage<T>();
			if(page != null)
			{
				page.gameObject.SetActive(false);
			}
			return page;
		}

		/// <summary>
		/// pageName must resolve through Type.GetType, so it needs the namespace and, for a type in
		/// another assembly, the assembly name. A null type makes the ContainsKey call throw.
		/// </summary>
		public void ShowPageByName(string pageName,bool whiteoutin = false)
		{
			Type t = Type.GetType(pageName);
			if(!mPages.ContainsKey(t))
			{
				InitPage(t);
			}
			if(mPages.ContainsKey(t))
			{
				BasePage p = mPages[t];
				mBasePage = p;
			if(whiteoutin)
			{
				SingleMonoBehaviour<GameInitialization>.GetInstance().whiteInOut.Play(HideOther,WhiteOutInEnd);
			}
			else
			{
				HideOther();
				WhiteOutInEnd();
			}
			}
		}

		public GameObject preDialog;

		/// <summary>
		/// Hides every registered page and leaves preDialog pointing at the last one hidden;
		/// pageQueue is not changed.
		/// </summary>
		public void HidePageByName()
		{
			foreach(Type t in mPages.Keys)
			{
				preDialog = mPages[t].gameObject;
				preDialog.SetActive(false);
			}
		}
		#endregion

		/// <summary>
		/// Dialogs keyed by exact type, filled by InitDialogs and by the Show methods that create
		/// their dialog on first use.
		/// </summary>
		private Dictionary<Type,BaseDialog>mDialogs;

		public bool showDialogDebug = false;

		/// <summary>
		/// Creates every startup dialog inactive on the Mask layer. A dialog whose bundle, prefab
		/// or component is missing is skipped with a warning, and GetDialog returns null for it.
		/// </summary>
		private void InitDialogs()
		{
			mDialogs = new Dictionary<Type,BaseDialog>();
			InitDialog<ItemUseDialog>("sprite_common","prefab_dialog","ItemUseDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<SOLNoEnoughDialog>("sprite_common","prefab_dialog","ShortageDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<CommunicationResultDialog>("sprite_communication","prefab_dialog","CommunicationResultDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<CommonDialog>("sprite_common","prefab_dialog","CommonDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<CommunicationPauseDialog>("sprite_common","prefab_dialog","CommunicationPauseDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<PlantMoveDialog>("sprite_common","prefab_dialog","PlantMoveDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<SaleResultDialog>("sprite_common","prefab_dialog","SaleResultDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<ColorChangeDialog>("sprite_common","prefab_dialog","ColorChangeDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<RearResultDialog>("sprite_common","prefab_dialog","RearResultDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<TouchResultDialog>("sprite_common","prefab_dialog","TouchResultDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<PlantMoveToDepotDialog>("sprite_common","prefab_dialog","PlantMoveToDepotDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<PlantSaleDialog>("sprite_common","prefab_dialog","PlantSaleDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<BigTextDialog>("sprite_common","prefab_dialog","BigTextDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<HistoryDialog>("sprite_common","prefab_dialog","HistoryDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<OpenPurechaseDialog>("sprite_common","prefab_dialog","OpenPurechaseDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<SOLPurechaseDialog>("sprite_common","prefab_dialog","SOLPurechaseDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<ItemPurechaseDialog>("sprite_common","prefab_dialog","ItemPurechaseDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<InjectDialog>("sprite_common","prefab_dialog","InjectDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<ChangeNameDialog>("sprite_common","prefab_dialog","ChangeNameDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<IssueMigrationDialog>("sprite_common","prefab_dialog","IssueMigrationDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<UpdateMsgDialog>("sprite_common","prefab_dialog","UpdateMsgDlg",m_uiLayers[UILayerType.Mask],false);

			InitDialog<SNSShareDialog>("sprite_common","prefab_dialog","SNSShareDlg",m_uiLayers[UILayerType.Mask],false);
		
			InitDialog<IllustrationDialog>("sprite_common","prefab_dialog","IllustrationDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<TemperatureDialog>("sprite_common","prefab_dialog","TemperatureDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<AdvertDialog>("sprite_common","prefab_dialog","AdvertDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<EagDialog>("sprite_common","prefab_dialog","EagDlg",m_uiLayers[UILayerType.Mask],false);
			InitDialog<TutorialPhase1Dialog>("sprite_common","prefab_dialog","TutorialPhase1Dlg",m_uiLayers[UILayerType.Mask],false);
		}
		//新規aftertutorial
		public NoviceBeginDialog ShowNoviceBeginDialog()
		{
			// Created on first use from the tutorial bundle; the null check stops AddDialog from
			// adding the same type twice.
			if(GetDialog<NoviceBeginDialog>() == null)
				InitDialog<NoviceBeginDialog>("sprite_tutorial","prefab_dialog","NoviceBeginDlg",m_uiLayers[UILayerType.Mask],false);
			return ShowDialog<NoviceBeginDialog>();
		}
		//なえどこ課金直後
		public NaedokoBeginDialog ShowNaedokoBeginDialog()
		{
			if(GetDialog<NaedokoBeginDialog>() == null)
				InitDialog<NaedokoBeginDialog>("sprite_tutorial","prefab_dialog","NaedokoBeginDlg",m_uiLayers[UILayerType.Mask],false);
			return ShowDialog<NaedokoBeginDialog>();
		}

		private void InitDialog<T>(string spriteAB, string prefabAB,string prefabName,Transform parent,bool isActive)where T:BaseDialog
		{
			GameObject instance = InitUI(spriteAB,prefabAB,prefabName,parent,isActive);
			if(instance == null)
			{
				return;
			}

			T dialog = instance.GetComponent<T>();
			if(dialog == null)
			{
				Debug.LogWarning(typeof(T).ToString() + " is not existing on "+ prefabName);
				return;
			}
			AddDialog(dialog);
		}

		private void AddDialog<T>(T t)where T:BaseDialog
		{
			mDialogs.Add(typeof(T),t);
		}

		/// <summary>
		/// Unlike GetPage, this never creates a dialog.
		/// </summary>
		public T GetDialog<T>()where T:BaseDialog
		{
			if(mDialogs.ContainsKey(typeof(T)))
			{
				return (T)mDialogs[typeof(T)];
			}
			return null;
		}

		public void PlayDelay(float delay,UnityAction action)
		{
			StartCoroutine(_PlayDelay(delay,action));
		}
		private IEnumerator _PlayDelay(float delay,UnityAction action)
		{
			yield return new WaitForSeconds(delay);
			if(action != null)
			{
				action();
			}
		}

		/// <summary>
		/// Activates the dialog and moves it toward the end of its parent's children so it draws
		/// over other dialogs; returns null when the dialog is not registered.
		/// </summary>
		public T ShowDialog<T>()where T:BaseDialog
		{
			T ins = GetDialog<T>();
			if(ins != null)
			{
				ins.gameObject.SetActive(true);
				ins.transform.SetSiblingIndex(99);
			}
			return ins;
		}

		/// <summary>
		/// CurrentPlantID is used directly as a zero-based index into planter_list.
		/// </summary>
		public PlanterInfo GetCurrentPlanter()
		{
			int index = Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID;
			PlanterInfo info = Model.GetInstance.UPDATE_INFO.planter_list[index];
			return info;
		}

		/// <summary>
		/// Stops at the first empty planter; returns false when the list has no empty planter or is
		/// empty.
		/// </summary>
		public bool HasEmptyPlanter()
		{
			bool has = false;
			foreach(PlanterInfo info in Model.GetInstance.UPDATE_INFO.planter_list)
			{
				// A target_type of zero marks an empty planter; below zero it is not opened yet.
				if(info.target_type == 0)
				{
					has = true;
					break;
				}
			}
			return has;
		}


		/// <summary>
		/// A debug panel shown only when showDialogDebug is true: one button per registered page
		/// makes that page the visible preDialog, and there are fixed test buttons after them.
		/// </summary>
		void OnGUI()
		{
			if(!showDialogDebug)
				return;
			foreach(Type t in mPages.Keys)
			{
				if(GUILayout.Button(t.ToString()))
				{
					if(preDialog != null)
					{
						preDialog.SetActive(false);
					}
					preDialog = mPages[t].gameObject;
					preDialog.SetActive(true);
				}
			}

			if(GUILayout.Button("Test!"))
			{
				ShowDialog<EagDialog>();
			}
			if(GUILayout.Button("Test!"))
			{
				ItemPurechaseDialog dialog = ShowDialog<ItemPurechaseDialog>();
				dialog.Purechase(3,null);
			}
			if(GUILayout.Button("Test!"))
			{
				List<int> ids = new List<int>();
				ids.Add(1);
				ids.Add(3);
			}
		}
	}
}
