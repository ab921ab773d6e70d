/*
 * Plays a back sound, then runs the callback MenuContainer assigns, if one is set.
 */
using UnityEngine;

public class Setting: MonoBehaviour
{
    public UnityEngine.Events.UnityAction unityAction;

    public void BackHandler() {
        FenteLio.MyPage.GetInstance().PlaySEVoice(FenteLio.SESound.SE_003.ToString());
        if (unityAction != null) {
            unityAction.Invoke();
        }
    }
}
