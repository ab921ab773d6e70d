/*
 * A four-slot rotating carousel of planters, plus the serializable favorite-flag list. Awake
 * records each carousel's starting position as a slot, with slot 0 at the front; mIndex is the
 * rotation, and carousel i sits in slot (i + mIndex) % 4. InitData snaps the carousels to their
 * slots, fills each from planter_list by carousel index and shows the info panel for the front
 * one. The arrow buttons change mIndex and tween the carousels along a curve to their new slots.
 * Every LateUpdate, the carousels are re-sorted in the hierarchy by height so drawing order
 * follows their current positions.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.UI;
using System.Collections.Generic;


namespace FenteLio
{
    /// <summary>
    /// Serialized with JsonUtility, which reads public fields, so data stays public;
    /// CarouselInformation keeps one 0/1 flag per carousel index here.
    /// </summary>
    [System.Serializable]
    public class Favorite
    {
        public List<int> data;
    }

    public class CarouselUI : BasePage
    {
        public Button left;
        public Button right;
        public List<Transform> carousels;
        public List<Transform> middlePoses;
        public List<Transform> middlePoses1;
        public Transform mask;
        public CarouselInformation carouselInformation;
        List<Transform> mOrderCarousels;
        /// <summary>
        /// Slot positions and scales, indexed by slot number and captured once in Awake.
        /// </summary>
        List<Vector3> mCarouselposes;
        List<Vector3> mCarouselscales;

        public GameObject sleepPrefab;
        int mIndex;
        Transform mFrontCarousel;
        protected override void Awake()
        {
            base.Awake();
            left.onClick.AddListener(LeftHandler);
            right.onClick.AddListener(RightHandler);
            mCarouselposes = new List<Vector3>();
            mCarouselscales = new List<Vector3>();
            for (int i=0;i<carousels.Count;i++)
            {
                mCarouselposes.Add(carousels[i].localPosition);
                // Slot 0 (the front) is scaled to 0.8, slot 2 to 0.4 and the others to 0.5.
                if (i == 0)
                {
                    mCarouselscales.Add(Vector3.one * 0.8f);
                }
                else if(i==2) 
                {
                    mCarouselscales.Add(Vector3.one * 0.4f);
                }
                else
                {
                    mCarouselscales.Add(Vector3.one * 0.5f);
                }
            }
            mOrderCarousels = new List<Transform>();
            mOrderCarousels.AddRange(carousels);
            // The first carousel is the front until InitData or Move recomputes it.
            mFrontCarousel = carousels[0];
        }
        void OnEnable()
        {
            int index = Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID;
            // Chooses the rotation that puts carousel CurrentPlantID at slot 0: CurrentPlantID 1
            // gives mIndex 3, and (1 + 3) % 4 = 0.
            mIndex = 4 - index;
            InitData();

            PlanterInfo info = GetCurrentPlanter();
            // Loads the front planter's character each time the page is enabled.
            MyPage.GetInstance().LoadCharacter(info.target_type, info.target_id);
        }

        public void InitData()
        {
            Debug.Log(mIndex);
            for (int i = 0; i < carousels.Count; i++)
            {
                carousels[i].localPosition = mCarouselposes[(i + mIndex) % 4];
                carousels[i].localScale = mCarouselscales[(i + mIndex) % 4];
                if ((i +mIndex)%4 ==0)
                {
                    mFrontCarousel = carousels[i];
                }
            }

            for (int j = 0; j < carousels.Count; j++)
            {
                // Each carousel gets its own sleep object from sleepPrefab the first time, and
                // keeps it afterwards.
                if (carousels[j].GetComponent<CarouselItem>().sleep == null)
                {
                    GameObject clone = GameObject.Instantiate(sleepPrefab);
                    clone.SetActive(false);
                    carousels[j].GetComponent<CarouselItem>().sleep = clone;
                }
               
                // Carousels beyond the planter list get null, which CarouselItem draws as a locked
                // slot.
                if (j < Model.GetInstance.UPDATE_INFO.planter_list.Count)
                {
                    
                    carousels[j].GetComponent<CarouselItem>().planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[j];
                    carousels[j].GetComponent<CarouselItem>().SetPlanterInfo();
                }
                else
                {
                    carousels[j].GetComponent<CarouselItem>().planterInfo = null;
                    carousels[j].GetComponent<CarouselItem>().SetPlanterInfo();
                }
            }

            ShowPanel();
        }

        void OnDestroy()
        {
            left.onClick.RemoveListener(LeftHandler);
            right.onClick.RemoveListener(RightHandler);
        }

        void LeftHandler()
        {
            // mIndex only grows here; the % 4 in Move and InitData keeps the slot numbers in
            // range.
            mIndex++;
            
            MyPage.GetInstance().PlaySEVoice(SESound.SE_005.ToString());

            Move(mIndex, 1);
        }


        void RightHandler()
        {
            mIndex--;
            MyPage.GetInstance().PlaySEVoice(SESound.SE_005.ToString());
             // C#'s % keeps the sign, so a negative mIndex would give negative slots; instead it
             // wraps from -1 to 3.
             if (mIndex < 0)
             {
                mIndex = 3;
             }
             Move(mIndex, -1);
        }

        public PlanterInfo GetCurrentPlanter()
        {
            // Move reassigns the front carousel when it starts, so during a tween this already
            // returns the destination planter.
            return mFrontCarousel.GetComponent<CarouselItem>().planterInfo;
        }

        public int GetCurrentPlanterIndex()
        {
            // Returns the carousel's index in carousels, which equals its planter_list index
            // because InitData fills them in that order.
            return carousels.IndexOf(mFrontCarousel);
        }

        void Move(int index, int direct)
        {
            // The panel and buttons stay hidden and disabled until the carousel arriving at the
            // front finishes its position tween.
            carouselInformation.Hide();
            DisableBtns();
            for (int i = 0; i < carousels.Count; i++)
            {
                carousels[i].GetComponent<Tween.TweenCurvePosition>().from = carousels[i].localPosition;
                carousels[i].GetComponent<Tween.TweenCurvePosition>().to = mCarouselposes[(i + index) % 4];
                if ((i + index)%4 == 0)
                {
                    mFrontCarousel = carousels[i];
                    // Only this carousel's tween completes the move; the others have their
                    // callback cleared so an earlier move's handler cannot fire again.
                    carousels[i].GetComponent<Tween.TweenCurvePosition>().onTweenDone = () =>
                    {
                        EnableBtns();
                        ShowPanel();
                        CarouselItem carouselItem = mFrontCarousel.GetComponent<CarouselItem>();
                        if (carouselItem.planterInfo != null)
                        {
                            // An occupied planter with status 1 plays its ill voice on arriving at
                            // the front.
                            if (carouselItem.planterInfo.target_type > 0 && carouselItem.planterInfo.status == 1)
                            {
                                MyPage.GetInstance().PlayVoiceByAction(carouselItem.planterInfo.target_type, carouselItem.planterInfo.target_id, CharacterAcitonType.Ill, false);
                            }
                        }  
                    };
                }
                else
                {
                    carousels[i].GetComponent<Tween.TweenCurvePosition>().onTweenDone = null;
                }

                // Left and right moves use different middle points, so the curve bends in opposite
                // directions.
                if (direct == 1)
                {
                    carousels[i].GetComponent<Tween.TweenCurvePosition>().middle = middlePoses[(i + index) % 4].localPosition;
                }
                else
                {
                    carousels[i].GetComponent<Tween.TweenCurvePosition>().middle = middlePoses1[(i + index) % 4].localPosition;
                }

                carousels[i].GetComponent<Tween.TweenCurvePosition>().Play();

                carousels[i].GetComponent<Tween.TweenSize>().from = carousels[i].localScale;
                carousels[i].GetComponent<Tween.TweenSize>().to = mCarouselscales[(i + index)%4];
                carousels[i].GetComponent<Tween.TweenSize>().Play();
            }
        }

        /// <summary>
        /// The inherited back button is blocked too, so the page cannot be left mid-rotation.
        /// </summary>
        void DisableBtns()
        {
            btn_back.enabled = false;
            left.enabled = false;
            right.enabled = false;
        }

        void EnableBtns()
        {
            btn_back.enabled = true;
            left.enabled = true;
            right.enabled = true;
        }


        void ShowPanel()
        {
            carouselInformation.Hide();
            if (mFrontCarousel != null)
            {
                CarouselItem item = mFrontCarousel.GetComponent<CarouselItem>();
                // Only planters with target_type above 0 get the info panel; empty beds and locked
                // slots leave it hidden.
                if (item.planterInfo != null && item.planterInfo.target_type > 0)
                {
                    int index = GetCurrentPlanterIndex();
                    carouselInformation.Show(item.planterInfo,index);
                }
            }
        }

        void LateUpdate()
        {
            OrderPos();
        }

        void OrderPos()
        {

            // An exchange sort over all pairs that ends in descending y: the highest carousel
            // comes first and the lowest last.
            for(int i=0;i<mOrderCarousels.Count;i++)
            {
                for (int j = 0; j < mOrderCarousels.Count; j++)
                {
                    if(mOrderCarousels[i].localPosition.y >mOrderCarousels[j].localPosition.y)
                    {
                        Transform tmp = mOrderCarousels[i];
                        mOrderCarousels[i] = mOrderCarousels[j];
                        mOrderCarousels[j] = tmp;                        
                    }
                }
            }

            // Later siblings are drawn on top, so the lowest carousel ends up in front.
            for(int i=0;i< mOrderCarousels.Count;i++)
            {
                mOrderCarousels[i].SetSiblingIndex(i);
            }

            // The mask is placed after the carousels are reordered, because their reordering
            // shifts its sibling index.
            mask.SetSiblingIndex(3);
        }
    }
}
