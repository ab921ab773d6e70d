/*
 * Captures the whole screen into a texture at the end of the frame and hands it to a share dialog.
 * It also slides itself vertically in or out, and can fire closeComplete once it is hidden.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using FenteLio;
using UnityEngine.Events;

public class ShareButton : MonoBehaviour
{
    public RectTransform trans;
    private const float INTERVAL = 0.25f;
    public UnityAction closeComplete;
    private SNSShareDialog dialog;

    public void ShareHandler()
    {
        Debug.Log("Share");
        MyPage.GetInstance().PlaySEVoice(SESound.SE_018.ToString());
        StartCoroutine(_CaptureScreenshot());
    }

    private IEnumerator _CaptureScreenshot()
    {
        // ReadPixels needs the finished frame, so the capture waits until rendering for this frame
        // is done.
        yield return new WaitForEndOfFrame();
        Texture2D texture = CaptureScreenshot(new Rect(0, 0, Screen.width, Screen.height));

        dialog = MyPage.GetInstance().ShowDialog<SNSShareDialog>();
        dialog.img_share.texture = texture;
        // The dialog receives the same texture object twice: once for display and once in its
        // texture2d field.
        dialog.texture2d = texture;
    }

    private Texture2D CaptureScreenshot(Rect rect)
    {
        // RGB24 with no mipmaps. ReadPixels copies the screen rectangle into the texture at 0,0,
        // and Apply uploads the result.
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        return texture;
    }

    public void Display(bool isShow, bool hasEvent = false)
    {
        if (isShow) {
            trans.DOAnchorPosY(-30, INTERVAL);
        }
        else {
            trans.DOAnchorPosY(-150, INTERVAL).OnComplete(() =>
              {
                  // closeComplete runs only when the caller passes hasEvent, and only after the
                  // hide tween ends; showing never fires it.
                  if (hasEvent && closeComplete != null) {
                      closeComplete();
                  }
              }
            );
        }
    }
}
