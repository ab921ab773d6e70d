/*
 * Plays frame-by-frame character animations built from layered UI Images, with voices and tweens
 * tied to individual frames. Public Play* wrappers pass fixed animation and sub-animation ids to
 * Play, which stores the target and ids, has LoadData build the step list from MyPage's cached
 * animation data, and then the private Play resets playback and draws the first step. While
 * mIsPlaying is set, Update advances whenever mNextTime has passed, using the once, loop or
 * ping-pong stepper that loop_mode selects. Each stepper picks one detail per step through
 * GetRandomDetail, which also sets the next deadline and handles jumps and sub-loops, then
 * SetImages swaps sprites from currentAB and SetVoice starts voice chains. A voice entry can carry
 * a sub-animation id that _PlayAnimation switches to once that voice has finished.
 */
namespace FenteLio
{

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using DG.Tweening;

	public class AnimationController : MonoBehaviour
	{
		/// <summary>
		/// Animation being played: loop_mode picks the stepper, loop_count limits the passes, and
		/// orderedDetails holds one list of alternative details per step. LoadData and
		/// SetAnimationData replace it.
		/// </summary>
		private AnimationJson.AnimationData data_animation_character;

		/// <summary>
		/// Time.time after which Update shows the next step; 0 makes the next Update advance at
		/// once.
		/// </summary>
		private float mNextTime;

		/// <summary>
		/// Passes completed in loop or ping-pong mode, compared with loop_count to end playback.
		/// </summary>
		private int mLoopCount;

		/// <summary>
		/// Index into orderedDetails of the step on screen; -1 before the first step, so the first
		/// increment lands on 0.
		/// </summary>
		private int mCurrentIndex = -1;

		private bool mIsPlaying = false;

		/// <summary>
		/// Ping-pong step direction, +1 or -1.
		/// </summary>
		private int mDirect = 1;

		public Image img_body;

		public Image img_eye;

		public Image img_mouth;

		public Image img_hand;

		public Image img_hair;

		public Image img_foot;

		public Image img_other;

		public Image img_shadow;

		public UnityAction onComplete;

		public UnityAction onPerLoopComplete;

		public GameObject potContainter;

		public GameObject potBottomContainer;

		public GameObject communicationContainer;

		public UnityAction defaultFlickBeginComplete;

		public UnityAction defaultFlickEndComplete;

		/// <summary>
		/// Registry of every controller that has run Awake; each instance is added with an empty
		/// string.
		/// </summary>
		public static Dictionary<AnimationController, string> loadedABs;

		/// <summary>
		/// Multiplier on each detail's time: with speed 2, a step of 0.1 s stays 0.2 s.
		/// </summary>
		public int speed = 1;

		/// <summary>
		/// Bundle that SetImages loads sprites from; LoadData sets it from the cached animation
		/// data.
		/// </summary>
		public AssetBundle currentAB;

		/// <summary>
		/// mTargetType, mTargetId, mAnimId and mSubAnimId identify the current animation. The
		/// IsPlay* checks read them, and jumps and voice-triggered switches reuse them to reload
		/// the same character.
		/// </summary>
		private int mTargetType;

		private int mTargetId;

		private int mAnimId;

		private int mSubAnimId;

		/// <summary>
		/// Anchoring from the last Play; Bottom raises the body's parent by half the body height.
		/// </summary>
		private Anchored mAnchored;

		private Dictionary<int, List<List<AnimationDetailJson.AnimationDetailData>>> dicOrdered;

		/// <summary>
		/// Communication caches, keyed by animation ids 5 to 8, plus the bundle names needed to
		/// release them later.
		/// </summary>
		private Dictionary<int, Dictionary<string, Sprite>> mCachedCommunicationSprites;

		private Dictionary<int, TextAsset> mCachedCommunicationJsons;

		private List<string> mCachedCommunicationABName;

		/// <summary>
		/// Mypage caches, keyed by animation ids 1 to 4, plus the bundle names needed to release
		/// them.
		/// </summary>
		private Dictionary<int, Dictionary<string, Sprite>> mCachedCharaMypageSprites;

		private Dictionary<int, TextAsset> mCachedCharaMypageJsons;

		private List<string> mCachedCharaMypageABName;

		private int mPreType;

		private int mPreId;

		private int mPreMypageType;

		private int mPreMypageId;

		/// <summary>
		/// True until PlayLoop wraps past the last step; SetVoice plays voices only while this is
		/// set, so looping animations speak on their first pass only.
		/// </summary>
		private bool mIsFirstLoop = true;

		/// <summary>
		/// Sub-loop state: a detail with loop "0" opens a segment and one with loop "1" closes it.
		/// The segment repeats mSubLoopCount more times, and mMaxSubLoopCount keeps the starting
		/// count.
		/// </summary>
		private bool mIsSubLoopBegin;

		private int mSubLoopCount;

		private int mMaxSubLoopCount;

		private int loopStartIndex;

		private bool isMainLoop;

		private UnityAction mClickAction;

		private UnityAction mTouchAction;

		private UnityAction mTouchDownAction;

		private UnityAction mTouchUpAction;

		/// <summary>
		/// Creates the shared registry on first use and adds this instance; Awake runs once per
		/// instance, so the Add does not see duplicates.
		/// </summary>
		private void Awake()
		{
			if( loadedABs == null )
			{
				loadedABs = new Dictionary<AnimationController, string>();
			}
			loadedABs.Add( this, string.Empty );
		}

		private void Update()
		{
			if( !mIsPlaying )
			{
				return;
			}

			// Pins z to 0 on every frame while playing.
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, 0f );
			// Advances only after the current step's time has passed; when several frames fall
			// inside one step, nothing changes between them.
			if( mNextTime < Time.time )
			{
				switch( data_animation_character.loop_mode )
				{
					case 0: //1回終わり

						PlayOnce();
						break;
					case 1: //ループ

						PlayLoop();
						break;
					case 2: //ピンポン

						PlayPingPong();
						break;
				}
			}
		}


		/// <summary>
		/// Each Play* wrapper fixes an animation/sub-animation pair, here 9/1, and defaults to
		/// bottom anchoring, unlike Play's Center default.
		/// </summary>
		public void PlayKoHai( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 9, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop);
		}

		public void PlayIdle( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 1, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		/// <summary>
		/// Compares the stored ids only, so it stays true after playback has stopped until another
		/// Play call.
		/// </summary>
		public bool IsPlayIdle()
		{
			return mAnimId == 1 && mSubAnimId == 1;
		}

		public void PlayWatering( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Debug.Log( "PlayWatering" );
			Play( target_type, target_id, 2, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		public void PlaySayHello( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 3, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		public void PlayFlickBegin( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 4, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}
		public void PlayFlickIdle( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Debug.Log( "PlayFlickIdle" );
			Play( target_type, target_id, 4, 2, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}
		public bool IsPlayFlickIdle()
		{
			return mAnimId == 4 && mSubAnimId == 2;
		}
		public void PlayFlickTouch( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Debug.Log( "PlayFlickTouch" );
			Play( target_type, target_id, 4, 3, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}
		public bool IsPlayFlickTouch()
		{
			return mAnimId == 4 && mSubAnimId == 3;
		}

		public void PlayFlickTouchContinue( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Debug.Log( "PlayFlickTouchContinue" );
			Play( target_type, target_id, 4, 4, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}
		public bool IsPlayFlickTouchContinue()
		{
			return mAnimId == 4 && mSubAnimId == 4;
		}
		public void PlayFlickEnd( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 4, 5, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}
		public bool IsPlayFlickEnd()
		{
			return mAnimId == 4 && mSubAnimId == 5;
		}

		public void PlayCommunicationHeart1( int target_type, int target_id, Transform parent, UnityAction complete = null, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 5, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		/// <summary>
		/// The HeartFull wrappers always pass false for looping, whatever isLoop says. Each plays
		/// once, and complete runs when it ends.
		/// </summary>
		public void PlayCommunicationHeartFull1( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 5, 4, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull2( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 5, 5, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull2_1( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 5, 6, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull3( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 7, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull3_1( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 8, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull4( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 9, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull4_1( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 10, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull4_2( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 11, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull5( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 7, 8, parent, complete, anchored, hasShadow, hasRaycast, false );
		}
		public void PlayCommunicationHeartFull5_1( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 7, 9, parent, complete, anchored, hasShadow, hasRaycast, false );
		}

		/// <summary>
		/// Chooses a random eye sub-animation from a pool that grows with heartCount: 0 gives {2},
		/// 1 gives {2,3}, 2 gives {2,3,4}, 3 gives {2..6} and 4 gives {2..7}. Any other count does
		/// nothing. Nothing plays straight away; the choice is queued for the end of the current
		/// loop pass.
		/// </summary>
		public void PlayCommunicationHeartEye( int heartCount )
		{
			Debug.Log( "PlayCommunicationHeartEye" );
			AnimationCachedData cachedData = SingleMonoBehaviour<MyPage>.GetInstance().GetAnimationData( mTargetType, mTargetId, mAnimId );
			List<int> loopList = new List<int>();
			switch( heartCount )
			{
				case 0:
					loopList.Add( 2 );
					break;
				case 1:
					loopList.Add( 2 );
					loopList.Add( 3 );
					break;
				case 2:
					loopList.Add( 2 );
					loopList.Add( 3 );
					loopList.Add( 4 );
					break;
				case 3:
					loopList.Add( 2 );
					loopList.Add( 3 );
					loopList.Add( 4 );
					loopList.Add( 5 );
					loopList.Add( 6 );
					break;
				case 4:
					loopList.Add( 2 );
					loopList.Add( 3 );
					loopList.Add( 4 );
					loopList.Add( 5 );
					loopList.Add( 6 );
					loopList.Add( 7 );
					break;
			}
			if( loopList.Count == 0 )
			{
				return;
			}
			// Random.Range with ints excludes its upper bound, so for three entries the index is
			// 0, 1 or 2.
			int id = loopList[UnityEngine.Random.Range( 0, loopList.Count )];
			// PlayLoop calls this when a pass shows its last step, so the switch happens on a pass
			// boundary.
			onPerLoopComplete = () => {

				// Cleared before Play so the queued switch runs only once.
				onPerLoopComplete = null;
				// Plays the chosen sub-animation once, and on completion returns to sub-animation
				// 1, which loops by default and has no further callback.
				Play( mTargetType, mTargetId, mAnimId, id, this.transform.parent, () => {
					Play( mTargetType, mTargetId, mAnimId, 1, this.transform.parent, null, mAnchored, false, false );
				}, mAnchored, false, false, false );
			};

		}

		public void PlayCommunicationHeart2( int target_type, int target_id, Transform parent, UnityAction complete = null, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 6, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		public void PlayCommunicationHeart3( int target_type, int target_id, Transform parent, UnityAction complete = null, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 7, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		public void PlayCommunicationHeart4( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 8, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		public void PlayCommunicationHeart5( int target_type, int target_id, Transform parent, UnityAction complete, Anchored anchored = Anchored.Bottom, bool hasShadow = false, bool hasRaycast = false, bool isLoop = true )
		{
			Play( target_type, target_id, 8, 1, parent, complete, anchored, hasShadow, hasRaycast, isLoop );
		}

		/// <summary>
		/// Rebuilds the communication cache only when the current planter's type or id differs from
		/// the one it was built for. The previous bundles are released first.
		/// </summary>
		public void SetCurrentCommunicationSprites()
		{
			PlanterInfo planterInfo = SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter();
			// mPreType/mPreId hold the planter of this cache; SetCurrentCharaMypageSprites keeps its
			// own.
			if( mPreType != planterInfo.target_type || mPreId != planterInfo.target_id )
			{
				mPreType = planterInfo.target_type;
				mPreId = planterInfo.target_id;
				if( mCachedCommunicationABName != null )
				{
					for( int i = 0; i < mCachedCommunicationABName.Count; ++i )
					{
						SingleMonoBehaviour<MyPage>.GetInstance().ReleaseAB( mCachedCommunicationABName[i], false );
					}
				}
				mCachedCommunicationJsons = new Dictionary<int, TextAsset>();
				mCachedCommunicationSprites = new Dictionary<int, Dictionary<string, Sprite>>();
				mCachedCommunicationABName = new List<string>();
				// Caches animation ids 5, 6, 7 and 8, four entries keyed by id.
				for( int i = 5; i < 9; ++i )
				{
					string abName;
					TextAsset json;
					mCachedCommunicationSprites.Add( i, CacheSprites( i, out abName, out json ) );
					mCachedCommunicationABName.Add( abName );
					mCachedCommunicationJsons.Add( i, json );
				}
			}
		}

		/// <summary>
		/// Same rebuild rule as the communication cache, but for animation ids 1 to 4 and with its
		/// own planter record.
		/// </summary>
		public void SetCurrentCharaMypageSprites()
		{
			PlanterInfo planterInfo = SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter();
			if( mPreMypageType != planterInfo.target_type || mPreMypageId != planterInfo.target_id )
			{
				mPreMypageType = planterInfo.target_type;
				mPreMypageId = planterInfo.target_id;
				if( mCachedCharaMypageABName != null )
				{
					for( int i = 0; i < mCachedCharaMypageABName.Count; ++i )
					{
						SingleMonoBehaviour<MyPage>.GetInstance().ReleaseAB( mCachedCharaMypageABName[i], false );
					}
				}
				mCachedCharaMypageSprites = new Dictionary<int, Dictionary<string, Sprite>>();
				mCachedCharaMypageJsons = new Dictionary<int, TextAsset>();
				mCachedCharaMypageABName = new List<string>();
				for( int i = 1; i < 5; ++i )
				{
					string abName;
					TextAsset json;
					mCachedCharaMypageSprites.Add( i, CacheSprites( i, out abName, out json ) );
					mCachedCharaMypageABName.Add( abName );
					mCachedCharaMypageJsons.Add( i, json );
				}
			}
		}


		/// <summary>
		/// Loads the bundle for the current planter's type and returns its sprites by name. It also
		/// returns the bundle name and the first text asset that looks like a JSON object, or null
		/// when there is none.
		/// </summary>
		private Dictionary<string,Sprite> CacheSprites( int animId, out string abName, out TextAsset json )
		{
			PlanterInfo planterInfo = SingleMonoBehaviour<MyPage>.GetInstance().GetCurrentPlanter();
			int type = planterInfo.target_type;
			// The id part of the bundle name is fixed at 1 rather than taken from the planter.
			int id = 1;
			abName = string.Empty;
			// For a Flower planter and animId 5 the name is "flower_1_5"; any type other than
			// Seeding or Flower leaves the name empty.
			switch( type )
			{
				case (int)TargetType.Seeding:
					abName = "seeding_" + id + "_" + animId;
					break;
				case (int)TargetType.Flower:
					abName = "flower_" + id + "_" + animId;
					break;
			}
			AssetBundle ab = SingleMonoBehaviour<MyPage>.GetInstance().LoadOrGetAB( abName, false );
			Dictionary<string, Sprite> sprites = SingleMonoBehaviour<MyPage>.GetInstance().ArrayToDic( ab.LoadAllAssets<Sprite>() );
			TextAsset[] texts = ab.LoadAllAssets<TextAsset>();
			json = null;
			// Picks the first text whose trimmed content starts with "{".
			foreach( var t in texts )
			{
				if( t.text.Trim().Substring( 0, 1 ) == "{" )
				{
					json = t;
					break;
				}
			}
			return sprites;
		}

		/// <summary>
		/// Builds fresh data with loop mode and steps set; a loop takes the loop_count of the plant's
		/// animation with this id in the master data (0, endless, when there is none).
		/// </summary>
		private bool LoadData( int type, int id, int animId, int subAnimId, bool isLoop )
		{
			AnimationCachedData cachedData = SingleMonoBehaviour<MyPage>.GetInstance().GetAnimationData( type, id, animId );
			currentAB = cachedData.ab;
			AnimationJson.AnimationData data = new AnimationJson.AnimationData();
			// Looping data gets mode 1; non-looping data gets mode 0, which plays the steps once.
			if( isLoop )
			{
				data.loop_mode = 1;
				foreach( AnimationJson.AnimationData animationData in SingleMonoBehaviour<JsonManager>.GetInstance().GetPlantData( type, id ).animationDic.Values )
				{
					if( animationData.animation_id == animId )
					{
						data.loop_count = animationData.loop_count;
						break;
					}
				}
			}
			else
			{
				data.loop_mode = 0;
			}
			// A missing sub-animation logs a warning and returns false, leaving
			// data_animation_character unchanged.
			if( !cachedData.animationDetails.ContainsKey( subAnimId ) )
			{
				Debug.LogWarning( "type:" + type + ";id:" + id + ";animId:" + animId + ";subAnimId:" + subAnimId + " not exsiting!" );
				return false;
			}
			data.orderedDetails = cachedData.animationDetails[subAnimId];
			data_animation_character = data;
			return true;
		}

		/// <summary>
		/// Runs after each detail choice. It looks for the first detail in the current step that
		/// carries a loop marker and either opens a sub-loop or jumps back to its start.
		/// </summary>
		private void SubLoopCheck()
		{
			List<AnimationDetailJson.AnimationDetailData> details = data_animation_character.orderedDetails[mCurrentIndex];
			for( int i = 0; i < details.Count; ++i )
			{
				// Start marker: on first contact it arms the loop. The start index is one before
				// this step because the stepper increments before showing.
				if( details[i].loop == "0" )
				{
					if( !mIsSubLoopBegin )
					{
						mIsSubLoopBegin = true;
						mSubLoopCount = details[i].loop_count;
						mMaxSubLoopCount = mSubLoopCount;
						loopStartIndex = mCurrentIndex - 1;
					}
					break;
				}
				else if( details[i].loop == "1" )
				{
					// End marker: while repeats remain it rewinds to one before the start step. At
					// zero it disarms and playback continues. With a start at step 2, an end at
					// step 4 and loop_count 2, steps 2 to 4 are shown three times.
					if( mIsSubLoopBegin )
					{
						if( mSubLoopCount <= 0 )
						{
							mIsSubLoopBegin = false;
						}
						else
						{
							--mSubLoopCount;
							mCurrentIndex = loopStartIndex;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Shows each step once in order. After the last step it stops and runs onComplete; with no
		/// steps it completes on the first tick.
		/// </summary>
		private void PlayOnce()
		{
			mCurrentIndex++;
			if( mCurrentIndex >= data_animation_character.orderedDetails.Count )
			{
				mIsPlaying = false;
				if( onComplete != null )
				{
					onComplete();
				}
			}
			else
			{
				AnimationDetailJson.AnimationDetailData data = GetRandomDetail( data_animation_character.orderedDetails[mCurrentIndex] );
				SetImages( data );
				SetVoice( data );
			}
		}

		/// <summary>
		/// Loop mode: loop_count 0 repeats forever. Otherwise the stop check runs on the tick after
		/// the counted last step, so that step is shown for its full time. With 3 steps and
		/// loop_count 2, indices 0,1,2,0,1,2 are shown, and the next tick completes.
		/// </summary>
		private void PlayLoop()
		{
			if( data_animation_character.loop_count > 0
			&& mLoopCount == data_animation_character.loop_count )
			{
				mIsPlaying = false;
				if( onComplete != null )
				{
					onComplete();
				}
				return;
			}

			mCurrentIndex++;
			// Reaching the count means one full pass is done, which silences voices from here on.
			if( mCurrentIndex == data_animation_character.orderedDetails.Count )
			{
				mIsFirstLoop = false;
			}
			// Wraps the index back to 0 after the last step.
			mCurrentIndex = mCurrentIndex % data_animation_character.orderedDetails.Count;
			AnimationDetailJson.AnimationDetailData data = GetRandomDetail( data_animation_character.orderedDetails[mCurrentIndex] );
			SetImages( data );
			SetVoice( data );
			if( data_animation_character.loop_count > 0 )
			{
				if( mCurrentIndex == data_animation_character.orderedDetails.Count - 1 )
				{
					// A pass is counted when its last step is shown.
					mLoopCount++;
				}
			}
			// Fires on every pass's last step, whether or not loop_count is set.
			if( mCurrentIndex == data_animation_character.orderedDetails.Count - 1 )
			{
				if( onPerLoopComplete != null )
				{
					onPerLoopComplete();
				}
			}
		}

		/// <summary>
		/// Ping-pong mode runs forward to the end, then back to the start. A pass is counted when
		/// the direction turns forward again at index 0.
		/// </summary>
		private void PlayPingPong()
		{
			if( data_animation_character.loop_count > 0
			&& mLoopCount == data_animation_character.loop_count )
			{
				mIsPlaying = false;
				if( onComplete != null )
				{
					onComplete();
				}
				return;
			}

			// With 3 steps the index runs 0,1,2, flips, then 1,0, flips and counts a pass, then
			// 1,2 and so on.
			mCurrentIndex += mDirect;
			AnimationDetailJson.AnimationDetailData data = GetRandomDetail( data_animation_character.orderedDetails[mCurrentIndex] );
			SetImages( data );
			SetVoice( data );

			// A single-step animation is shown once, then stops without calling onComplete.
			if( data_animation_character.orderedDetails.Count == 1 )
			{
				mIsPlaying = false;
			}
			else
			{
				if( mCurrentIndex <= 0 && mDirect == -1 || mCurrentIndex >= data_animation_character.orderedDetails.Count - 1 && mDirect == 1 )
				{
					mDirect = -mDirect;
					if( mDirect == 1 )
					{
						mLoopCount++;
					}
				}
			}
		}

		/// <summary>
		/// Parses the detail's voice string and starts the voices. Groups are separated by '|' and
		/// entries within a group by '_'. Each entry is either an id or "id^subAnim". For
		/// "12_15^3|20", voice 12 plays, then voice 15, which switches to sub-animation 3 once it
		/// ends; voice 20 plays in its own chain. Entries that are not numbers are skipped.
		/// </summary>
		private void SetVoice( AnimationDetailJson.AnimationDetailData data )
		{
			if( !mIsFirstLoop )
			{
				return;
			}
			if( data == null )
			{
				return;
			}
			// Inside a sub-loop, voices play only while the count is untouched. SubLoopCheck has
			// already run for this step, so an end step that causes a repeat sees the lowered
			// count.
			if( !mIsSubLoopBegin || ( mIsSubLoopBegin && mSubLoopCount == mMaxSubLoopCount ) )
			{
				string ids = data.voice;
				if( !string.IsNullOrEmpty( ids ) )
				{
					// Voices
					string[] stringIds = ids.Split( '|' );
					for( int j = 0; j < stringIds.Length; j++ )
					{
						// One group becomes one sequential chain; separate groups start separate
						// coroutines and overlap.
						string[] tempStringIds = stringIds[j].Split( '_' );
						List<VoiceActionData> voices = new List<VoiceActionData>();
						int parsed;
						foreach( var tempStringId in tempStringIds )
						{
							VoiceActionData voiceActionData;
							if( tempStringId.IndexOf( '^' ) == -1 )
							{
								if( int.TryParse ( tempStringId, out parsed ) )
								{
									voiceActionData = new VoiceActionData();
									voiceActionData.id = parsed;
									voices.Add( voiceActionData );
								}
							}
							else
							{

								// The part after '^' becomes the target sub-animation. If it does
								// not parse, the voice still plays but triggers no switch.
								string[] tempIds = tempStringId.Split( '^' );
								if( int.TryParse ( tempIds[0], out parsed ) )
								{
									voiceActionData = new VoiceActionData();
									voiceActionData.id = parsed;
									if( int.TryParse( tempIds[1], out parsed ) )
									{
										voiceActionData.target_anim_id = parsed;
										voiceActionData.action = _PlayAnimation<int>;
									}
									voices.Add( voiceActionData );
								}
							}
						}
						// The pot and scale effects below run only while the mypage page is active
						// in the hierarchy.
						if( SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().gameObject.activeInHierarchy )
						{

							// During flick begin (4/1), each -1 entry grows the pot over
							// GetScaleDuration seconds. For target type above 1 with id 5, the
							// character also scales from 2 to 3 and moves to (0,-100).
							if( mAnimId == 4 && mSubAnimId == 1 )
							{
								for( int voiceId = 0; voiceId < voices.Count; ++voiceId )
								{

									if( voices[voiceId].id == -1 )
									{
										float durationScale = GetScaleDuration();
										SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.ToLarge( durationScale );
										if( mTargetType > 1 && mTargetId == 5 )
										{
											this.transform.localScale = Vector2.one * 2;
											this.transform.DOScale( 3f, durationScale );
											this.transform.GetComponent<RectTransform>().DOAnchorPos( new Vector2( 0f, -100f ), durationScale, false );
										}
									}
								}
							}
							// During flick end (4/5), each -1 entry reverses this: the pot
							// shrinks, and the matching character scales back to 2 at (0,0).
							if( mAnimId == 4 && mSubAnimId == 5 )
							{
								for( int voiceId = 0; voiceId < voices.Count; ++voiceId )
								{

									if( voices[voiceId].id == -1 )
									{
										float durationScale = GetScaleDuration();
										SingleMonoBehaviour<MyPage>.GetInstance().GetPage<common.mypage.mypage.MyPage>().pot.ToSmall( durationScale );
										if( mTargetType > 1 && mTargetId == 5 )
										{
											this.transform.DOScale( 2f, durationScale );
											this.transform.GetComponent<RectTransform>().DOAnchorPos( new Vector2( 0f, 0f ), durationScale, false );
										}
									}
								}
							}
						}
						// Marker entries stay in the list, so they also reach _PlayVoices.
						PlayVoices( voices );
					}
				}
			}
		}

		/// <summary>
		/// Adds up the first detail's time for each step, starting at the current step. It stops
		/// after the first step whose voice holds a "-2" group, which ends the scaling. For times
		/// 0.1, 0.2 and 0.3 with "-2" on the second step, from index 0 the result is 0.3.
		/// </summary>
		private float GetScaleDuration()
		{
			float result = 0f;
			for( int i = Mathf.Max( 0, mCurrentIndex ); i < data_animation_character.orderedDetails.Count; ++i )
			{
				string[] texts = data_animation_character.orderedDetails[i][0].voice.Split( '|' );
				bool stop = false;
				for( int j = 0; j < texts.Length; ++j ) 
				{
					if( texts[j].Trim() == "-2" )
					{
						stop = true;
						break;
					}
				}
				if( data_animation_character.orderedDetails[i] != null
				 && data_animation_character.orderedDetails[i].Count > 0 )
				{
					result += data_animation_character.orderedDetails[i][0].time;
				}
				if( stop )
				{
					break;
				}
			}
			Debug.Log( result );
			return result;
		}

		/// <summary>
		/// Adds up the first detail's time of every step from the current one to the end; for times
		/// 0.1, 0.2 and 0.3 at index 1 the result is 0.5. speed is not applied.
		/// </summary>
		private float GetRemainTime()
		{
			float result = 0f;
			for( int i = Mathf.Max( 0, mCurrentIndex ); i < data_animation_character.orderedDetails.Count; ++i )
			{
				if( data_animation_character.orderedDetails[i] != null
				 && data_animation_character.orderedDetails[i].Count > 0 )
				{
					result += data_animation_character.orderedDetails[i][0].time;
				}
			}
			return result;
		}

		// 複数音声対応
		public void PlayVoices( List<VoiceActionData> ids, UnityAction endAction = null )
		{
			// The list is consumed: each played entry is removed from it, so the caller's list
			// ends up empty.
			StartCoroutine( _PlayVoices( ids, endAction ) );
		}

		// 複数音声対応
		private IEnumerator _PlayVoices( List<VoiceActionData> ids, UnityAction endAction = null )
		{
			// An empty list plays nothing, and endAction is not called.
			if( ids.Count > 0 )
			{
				// Negative ids, such as the -1 scale marker, are looked up by their absolute
				// value.
				var id = Mathf.Abs( ids[0].id );

				var voiceData = SingleMonoBehaviour<JsonManager>.GetInstance().voiceDic[id];
				float delay = 0;
				// Sound-effect entries play through PlaySEVoice, except SE_001 and SE_002, which
				// are skipped with no delay.
				if( voiceData.is_se == 1 )
				{
					if( voiceData.name != SESound.SE_001.ToString()
					 && voiceData.name != SESound.SE_002.ToString() )
					{
						delay = SingleMonoBehaviour<MyPage>.GetInstance().PlaySEVoice( voiceData.name );
					}
				}
				else if( SingleMonoBehaviour<MyPage>.GetInstance().GetPage<Communication>() != null && SingleMonoBehaviour<MyPage>.GetInstance().GetPage<Communication>().gameObject.activeInHierarchy )
				{
					// With the communication page active, voices go through PlayVoice with false
					// and are also recorded with AddVoiceMemorial; elsewhere PlayVoice gets true.
					delay = SingleMonoBehaviour<MyPage>.GetInstance().PlayVoice( voiceData, false );
					SingleMonoBehaviour<MyPage>.GetInstance().AddVoiceMemorial( voiceData );
				}
				else
				{
					delay = SingleMonoBehaviour<MyPage>.GetInstance().PlayVoice( voiceData, true );
				}
				// Waits for the delay returned by the player before running the entry's action and
				// moving on.
				yield return new WaitForSeconds( delay );

				if( ids[0].action != null )
				{
					ids[0].action( ids[0].target_anim_id );
				}
				// The rest of the chain continues in a new coroutine; endAction runs only after
				// the last entry.
				ids.RemoveAt( 0 );
				if( ids.Count > 0 )
				{
					StartCoroutine( _PlayVoices( ids, endAction ) );
				}
				else if( endAction != null )
				{
					endAction();
				}
			}
		}

		/// <summary>
		/// Switches the current animation to a sub-animation named by a voice entry. The generic id
		/// is parsed from its string form.
		/// </summary>
		private void _PlayAnimation< T >( T id )
		{
			var subAnimId = int.Parse( id.ToString() );
			bool isLoop = false;
			bool isHideName = false;
			UnityAction callback = null;

			// Looping applies in animation 1 and for flick sub-animation 2. Anything else plays
			// once.
			if( mAnimId == 1 )
			{
				isLoop = true;
				isHideName = true;
			}

			if( mAnimId == 4 && subAnimId == 2 )
			{
				isLoop = true;
			}

			// Flick begin (1) and flick end (5) complete into the default flick callbacks; other
			// sub-animations have no completion callback.
			if( mAnimId == 4 )
			{
				if( subAnimId == 1 )
				{
					callback = defaultFlickBeginComplete;
				}
				if( subAnimId == 5 )
				{
					callback = defaultFlickEndComplete;
				}
			}

			// Stops every running voice chain, including the one that invoked this, before Play
			// starts the new frame's voices.
			StopAllCoroutines();
			// Loads the playing character's sub-animation; the body keeps whether it takes touches.
			// A sub-animation that is missing leaves the current one playing.
			if( LoadData( mTargetType, mTargetId, mAnimId, subAnimId, isLoop ) )
			{
				mSubAnimId = subAnimId;
				// The private Play leaves mIsFirstLoop and onPerLoopComplete as they are, unlike
				// the public Play.
				Play( this.transform.parent, callback, mAnchored, isHideName, img_body.raycastTarget );
			}

			Debug.Log( "play animation:" + subAnimId );
		}

		/// <summary>
		/// Draws one detail: each layer with a sprite name found in currentAB gets that sprite at
		/// native size. The other layers are hidden.
		/// </summary>
		private void SetImages( AnimationDetailJson.AnimationDetailData data )
		{
			if( data == null || currentAB == null )
			{
				Debug.LogWarning( "AnimationDetailData is null" );
				return;
			}

			// The shadow is hidden on every step, and the body is always shown.
			img_shadow.gameObject.SetActive( false );
			img_body.gameObject.SetActive( true );
			// When the body name is missing from the bundle, the previous body sprite stays on
			// screen.
			if( !string.IsNullOrEmpty( data.body ) && currentAB.Contains( data.body ) )
			{
				img_body.sprite = currentAB.LoadAsset<Sprite>( data.body );
				img_body.SetNativeSize();
			}

			// Repositioned on every step because SetNativeSize can change the body height: a
			// 300-unit-tall body puts the parent at y 150 when bottom-anchored.
			if( mAnchored == Anchored.Bottom )
			{
				img_body.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f, img_body.GetComponent<RectTransform>().sizeDelta.y / 2f );
			}
			else
			{
				img_body.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f, 0f );
			}

			// Places the shadow half the body height below its centre, for example -150 for a
			// 300-unit body.
			img_shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f, -img_body.GetComponent<RectTransform>().sizeDelta.y / 2f );

			if( string.IsNullOrEmpty( data.eye ) || !currentAB.Contains( data.eye ) )
			{
				img_eye.gameObject.SetActive( false );
			}
			else
			{
				img_eye.gameObject.SetActive( true );
				img_eye.sprite = currentAB.LoadAsset<Sprite>( data.eye );
				img_eye.SetNativeSize();
			}

			if( string.IsNullOrEmpty( data.mouth ) || !currentAB.Contains( data.mouth ) )
			{
				img_mouth.gameObject.SetActive( false );
			}
			else
			{
				img_mouth.gameObject.SetActive( true );
				img_mouth.sprite = currentAB.LoadAsset<Sprite>( data.mouth );
				img_mouth.SetNativeSize();
			}

			if( string.IsNullOrEmpty( data.hand ) || !currentAB.Contains( data.hand ) )
			{
				img_hand.gameObject.SetActive( false );
			}
			else
			{
				img_hand.gameObject.SetActive( true );
				img_hand.sprite = currentAB.LoadAsset<Sprite>( data.hand );
				img_hand.SetNativeSize();
			}

			if( string.IsNullOrEmpty( data.foot ) || !currentAB.Contains( data.foot ) )
			{
				img_foot.gameObject.SetActive( false );
			}
			else
			{
				img_foot.gameObject.SetActive( true );
				img_foot.sprite = currentAB.LoadAsset<Sprite>( data.foot );
				img_foot.SetNativeSize();
			}

			if( string.IsNullOrEmpty( data.hair ) || !currentAB.Contains( data.hair ) )
			{
				img_hair.gameObject.SetActive( false );
			}
			else
			{
				img_hair.gameObject.SetActive( true );
				img_hair.sprite = currentAB.LoadAsset<Sprite>( data.hair );
				img_hair.SetNativeSize();
			}

			if( string.IsNullOrEmpty( data.other ) || !currentAB.Contains( data.other ) )
			{
				img_other.gameObject.SetActive( false );
			}
			else
			{
				img_other.gameObject.SetActive( true );
				img_other.sprite = currentAB.LoadAsset<Sprite>( data.other );
				img_other.SetNativeSize();
			}
		}

		/// <summary>
		/// Weighted random pick among a step's alternatives, which also sets the step's deadline
		/// and applies jumps or sub-loop markers. A single alternative is taken regardless of its
		/// percentage.
		/// </summary>
		private AnimationDetailJson.AnimationDetailData GetRandomDetail( List<AnimationDetailJson.AnimationDetailData> details )
		{
			AnimationDetailJson.AnimationDetailData result = null;
			if( details == null || details.Count == 0 )
			{
				result = null;
			}
			if( details.Count == 1 )
			{
				result = details[0];
			}
			else if( details.Count > 1 )
			{
				// With percentages 20, 30 and 50 the total is 100. A roll of 35 passes the first
				// detail (35 ≥ 20), leaves 15, and falls in the second (15 < 30).
				int totalPercentage = 0;
				for( int i = 0; i < details.Count; ++i )
				{
					totalPercentage += details[i].percentage;
				}
				int random = UnityEngine.Random.Range( 0, totalPercentage );
				for( int i = 0; i < details.Count; ++i )
				{
					if( random < details[i].percentage )
					{
						result = details[i];
						break;
					}
					random -= details[i].percentage;
				}
			}

			if( result != null )
			{
				// The deadline is time scaled by speed.
				mNextTime = Time.time + result.time * speed;
			}

			// Jump: loads the target sub-animation of the same animation and restarts the
			// counters. The deadline is zeroed, so the jumping detail is shown for a single frame.
			// mSubAnimId is not updated, so the IsPlay* checks keep reporting the sub-animation
			// that was started.
			if( result != null && result.jump_to_sub_animation > 0 )
			{
				bool isLoop = false;
				// After a jump, only idle sub-animation 1 loops; every other jump target plays
				// once.
				if( mAnimId == 1 && result.jump_to_sub_animation == 1 )
				{
					isLoop = true;
				}
				LoadData( mTargetType, mTargetId, mAnimId, result.jump_to_sub_animation, isLoop );
				mNextTime = 0;
				mLoopCount = 0;
				mDirect = 1;
				mIsPlaying = true;
				mIsSubLoopBegin = false;
				mLoopCount = 0;
				// The stepper adds 1 before the next step, so order 3 becomes index 2, the third
				// step.
				mCurrentIndex = result.jump_to_order - 2;
				Debug.Log( "<color=yellow>Jump to " + result.jump_to_sub_animation + "</color>" );
			}
			else
			{
				SubLoopCheck();
			}
			return result;
		}

		/// <summary>
		/// Stops only the voice coroutines; frame stepping continues because mIsPlaying is
		/// unchanged.
		/// </summary>
		public void Stop()
		{
			StopAllCoroutines();
		}

		/// <summary>
		/// Replaces the data used from the next tick without resetting the current index or
		/// counters.
		/// </summary>
		public void SetAnimationData( AnimationJson.AnimationData animationData )
		{
			data_animation_character = animationData;
		}

		/// <summary>
		/// Public entry point: records the target and ids, marks the first pass, clears any queued
		/// per-loop action, then loads and starts playback. If the sub-animation is missing, the
		/// action runs at once and null is returned.
		/// </summary>
		public Transform Play( int type, int id, int animId, int subAnimId, Transform parent, UnityAction action, Anchored anchored = Anchored.Center, bool hasShadow = true, bool hasRayTarget = false, bool isLoop = true )
		{
			mIsFirstLoop = true;
			mTargetType = type;
			mTargetId = id;
			mAnimId = animId;
			mSubAnimId = subAnimId;
			mSubLoopCount = 0;
			onPerLoopComplete = null;

			Debug.Log( "type:" + type + ";id:" + id + ";animId:" + animId + ";subAnimId:" + subAnimId );
			if( LoadData( type, id, animId, subAnimId, isLoop ) )
			{
				return Play( parent, action, anchored, hasShadow, hasRayTarget );
			}
			if( action != null )
			{
				action();
			}
			return null;
		}

		/// <summary>
		/// The four setters store one handler each; a later call replaces the earlier handler.
		/// </summary>
		public void SetClickAction( UnityAction action )
		{
			this.mClickAction = action;
		}

		public void SetTouchAction( UnityAction action )
		{
			this.mTouchAction = action;
		}

		public void SetTouchDownAction( UnityAction action )
		{
			this.mTouchDownAction = action;
		}

		public void SetTouchUpAction( UnityAction action )
		{
			this.mTouchUpAction = action;
		}

		/// <summary>
		/// The pointer methods run the matching stored handler, if one is set.
		/// </summary>
		public void OnPointerClick()
		{
			if( this.mClickAction != null )
			{
				this.mClickAction();
			}
		}

		public void OnPointerMove()
		{
			if( this.mTouchAction != null )
			{
				this.mTouchAction();
			}
		}

		public void OnPointerDown()
		{
			if( this.mTouchDownAction != null )
			{
				this.mTouchDownAction();
			}
		}

		public void OnPointerUp()
		{
			if( this.mTouchUpAction != null )
			{
				this.mTouchUpAction();
			}
		}

		/// <summary>
		/// Starts playback of the data already loaded: it activates and reparents this object,
		/// resets position state, and installs onComplete. Only the body receives raycasts, and
		/// layers with no sprite are hidden.
		/// </summary>
		private Transform Play( Transform parent, UnityAction action, Anchored anchored = Anchored.Center, bool hasShadow = true, bool hasRayTarget = false )
		{
			this.gameObject.SetActive( true );
			mAnchored = anchored;
			if( mAnchored == Anchored.Bottom )
			{
				img_body.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f, img_body.GetComponent<RectTransform>().sizeDelta.y / 2f );
			}
			else
			{
				img_body.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0f, 0f );
			}

			img_shadow.gameObject.SetActive( false );
			this.transform.SetParent( parent );
			// Index -1 and deadline 0 make the Update call below show step 0 immediately.
			mCurrentIndex = -1;
			mNextTime = 0;
			mLoopCount = 0;

			mDirect = 1;
			mIsPlaying = true;
			onComplete = action;
			img_body.raycastTarget = hasRayTarget;
			if( img_eye.sprite == null )
			{
				img_eye.gameObject.SetActive( false );
			}
			if( img_hand.sprite == null )
			{
				img_hand.gameObject.SetActive( false );
			}
			if( img_mouth.sprite == null )
			{
				img_mouth.gameObject.SetActive( false );
			}
			if( img_shadow.sprite == null )
			{
				img_shadow.gameObject.SetActive( false );
			}
			if( img_foot.sprite == null )
			{
				img_foot.gameObject.SetActive( false );
			}
			if( img_hair.sprite == null )
			{
				img_hair.gameObject.SetActive( false );
			}
			if( img_other.sprite == null )
			{
				img_other.gameObject.SetActive( false );
			}
			if( img_body.sprite == null )
			{
				img_body.gameObject.SetActive( false );
			}
			img_eye.raycastTarget = false;
			img_hand.raycastTarget = false;
			img_mouth.raycastTarget = false;
			img_shadow.raycastTarget = false;
			img_foot.raycastTarget = false;
			img_hair.raycastTarget = false;
			img_other.raycastTarget = false;
			mIsSubLoopBegin = false;
			mLoopCount = 0;
			// Draws the first step in this frame instead of waiting for the next Update.
			Update();

			return this.transform;
		}

		/// <summary>
		/// Only stops frame stepping; running voice chains continue. Deadlines are not shifted, so
		/// after a long pause Resume advances on its first frame.
		/// </summary>
		public void Pause()
		{
			mIsPlaying = false;
		}

		public void Resume()
		{
			mIsPlaying = true;
		}

		public bool IsPlaying()
		{
			return mIsPlaying;
		}

		/// <summary>
		/// Turns a flat detail list into steps grouped by order_id; each group holds the
		/// alternatives GetRandomDetail chooses among. For order ids 1, 1 and 2 it builds two
		/// steps, the first with two alternatives.
		/// </summary>
		public static List< List< AnimationDetailJson.AnimationDetailData > > GetOrderedDetails( List< AnimationDetailJson.AnimationDetailData > details )
		{
			List< List< AnimationDetailJson.AnimationDetailData > > orderedDetails = new List< List< AnimationDetailJson.AnimationDetailData > >();
			// Sorts the caller's list in place, using the ordering AnimationDetailData defines.
			details.Sort();
			Dictionary< int, List< AnimationDetailJson.AnimationDetailData > > detailsByOrder = new Dictionary< int, List< AnimationDetailJson.AnimationDetailData > >();
			foreach( var detail in details )
			{
				// A sub-loop start with no count gets 9999999 repeats, so it repeats for as long
				// as it plays; the caller's detail objects are changed.
				if( detail.loop == "0" )
				{
					if( detail.loop_count == 0 )
					{
						detail.loop_count = 9999999;
					}
				}
				if( !detailsByOrder.ContainsKey( detail.order_id ) )
				{
					detailsByOrder.Add( detail.order_id, new List< AnimationDetailJson.AnimationDetailData >() );
				}
				detailsByOrder[detail.order_id].Add( detail );
			}
			orderedDetails.AddRange( detailsByOrder.Values );
			return orderedDetails;
		}
	}
}
