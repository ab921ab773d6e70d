/*
 * Pages through tutorial images loaded from an asset bundle, with titles and msgs indexed in step
 * with sprite_names. OnEnable loads the bundle and shows page 0. The next and previous buttons
 * change mIndex and call OnMove, which closes the dialog once the index passes the last image.
 * OnDisable invokes onTutorialClose once, clears it and releases the bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FenteLio
{
    public class TutorialPhase1Dialog : BaseDialog
    {
        public Button btn_next;
        public Button btn_previous;
        public Image img_main;

        /// <summary>
        /// チュートリアルで表示する画像ファイルのファイル名リスト
        /// </summary>
        public List<string> sprite_names;

        /// <summary>
        /// チュートリアルで表示するタイトルリスト
        /// </summary>
        public List<string> titles;

        /// <summary>
        /// チュートリアルで表示するメッセージリスト
        /// </summary>
        public List<string> msgs;


        public UnityAction onTutorialClose;

        private int mIndex;

        AssetBundle ab;


        protected override void Awake()
        {
            base.Awake();
            btn_next.onClick.AddListener(OnNext);

            btn_previous.onClick.AddListener(OnPrevious);

        }

        #region ライフサイクル
        protected override void OnEnable()
        {
            base.OnEnable();

            // Loaded on every enable and released on every disable, so each opening uses a fresh
            // bundle handle.
            ab = MyPage.GetInstance().LoadOrGetAB("sprite_tutorial_phase1", false);
            mIndex = 0;

            OnMove();
        }
        #endregion

        void OnNext()
        {
            MyPage.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            mIndex++;
            OnMove();
        }

        void OnPrevious()
        {
            MyPage.GetInstance().PlaySEVoice(SESound.SE_002.ToString());
            mIndex--;
            OnMove();
        }

        void OnMove()
        {

            // For example, with 3 images, a next tap on page index 2 makes mIndex 3 and closes the
            // dialog. titles and msgs must be at least as long as sprite_names.
            if (mIndex >= sprite_names.Count)
            {
                gameObject.SetActive(false);
                return;
            }

            var preImg = img_main.sprite;

            img_main.sprite = ab.LoadAsset<Sprite>(sprite_names[mIndex]);

            txtTitle.text = titles[mIndex];
            txtMsg.text = msgs[mIndex];

            Debug.Log(img_main.sprite);

            img_main.SetNativeSize();

            if (preImg != null)
            {

                // Unloaded after the new sprite is assigned, so only the texture of the page just
                // left is freed.
                Resources.UnloadAsset(preImg.texture);

                System.GC.Collect();
            }


            CheckButtons();

        }



        void OnDisable()
        {
            if (onTutorialClose != null)
            {
                onTutorialClose();
                // Cleared after calling, so a later close does not invoke it again unless it is
                // set anew.
                onTutorialClose = null;
            }

            // Released under the name OnEnable cached it by.
            MyPage.GetInstance().ReleaseAB("sprite_tutorial_phase1", true);
        }

        void CheckButtons()
        {
            // Next stays on the last page, where it closes the dialog (OnMove).
            if (mIndex >= sprite_names.Count)
            {

                btn_next.gameObject.SetActive(false);
            }
            else
            {
                btn_next.gameObject.SetActive(true);
            }

            // Hidden on the first page, which keeps the previous button from making mIndex
            // negative.
            if (mIndex <= 0)
            {

                btn_previous.gameObject.SetActive(false);
            }
            else
            {
                btn_previous.gameObject.SetActive(true);
            }
        }


    }
}
