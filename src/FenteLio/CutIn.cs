/*
 * Shows a cut-in illustration by activating this object, swapping in the sprite and restarting
 * every tween on the image, then runs the optional callback and hides the object when the first
 * tween completes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tween;

namespace FenteLio {
    public class CutIn : MonoBehaviour {
        public Image img_cutin;

        public void PlayIllustration(Sprite sprite, UnityAction action = null) {
            gameObject.SetActive(true);

            var tweens = img_cutin.GetComponents<TweenBase>();
            for (int i = 0; i < tweens.Length; ++i) {
                tweens[i].ResetToBegin();
                tweens[i].Play();
            }

            // Only the first tween's completion ends the cut-in, so img_cutin needs at least one
            // TweenBase.
            tweens[0].complete = () => {
                action?.Invoke();
                gameObject.SetActive(false);
            };

            img_cutin.sprite = sprite;
        }

    }
}
