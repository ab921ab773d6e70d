/*
 * Sends an entered migration code through MigrationLogic; once that succeeds, it shows a message
 * through the common dialog and restarts from the Splash scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
    public class MigrationDialog : BaseDialog
    {
        public InputField input;

        private MigrationLogic mMigrationLogic;

        protected override void Awake()
        {
            base.Awake();
            // Reuses an attached MigrationLogic or adds one, so OnButtonYesClick always has a
            // component to send through.
            mMigrationLogic = GetComponent<MigrationLogic>();
            if (mMigrationLogic == null)
            {
                mMigrationLogic = gameObject.AddComponent<MigrationLogic>();
            }
        }

        protected override void OnButtonYesClick()
        {
            base.OnButtonYesClick();
            // Whitespace-only input counts as empty: a message is shown and no request is sent.
            if (string.IsNullOrEmpty(input.text.Trim()))
            {
                SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("入力を確認できません", "入力を行ってください。",false,true);
                return;
            }
            mMigrationLogic.data = new MigrationData();
            mMigrationLogic.data.code = input.text.Trim();
            mMigrationLogic.complete = ()=> {
                SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("IDを認証しました", "ゲームを再起動します。", false, true);
                // The restart handler clears itself from the shared common dialog first, so later
                // uses of that dialog do not reload the scene.
                SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.actionYes = () => {
                    SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.actionYes = null;
                    SingleMonoBehaviour<SceneCombineManager>.GetInstance().LoadScene(SceneEnum.Splash, false);
                };
            };
            mMigrationLogic.SendAPI();
        }
        
    }
}
