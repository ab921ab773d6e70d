/*
 * Displays the player's migration code in an input field, refreshes it each time the dialog is
 * enabled, and copies the field's text to the clipboard when the button is pressed.
 */
using Scripts.ThirdParty;
using UnityEngine.UI;
using UnityEngine;

namespace FenteLio
{
    public class IssueMigrationDialog : BaseDialog
    {
        public InputField input;

        public Button btn_copy;

        protected override void Awake() 
        {
            base.Awake();
            txtTitle.text = "引き継ぎIDを発行しました";
            txtMsg.text  = "新しい端末で「引き継ぎID入力」を選択しゲーム\nデータを引き継いでください。";
            btn_copy.onClick.AddListener(Copy);
            mHasOpenVoice = true;
        }

        protected override void OnEnable()
        {
           base.OnEnable();
           input.text = Model.GetInstance.UPDATE_INFO.player.migration_code;
        }

        private void Copy()
        {
            // Copies whatever the field holds at click time.
            ClipboardUtil.ClipboardSet(input.text);
        }
    }
}
