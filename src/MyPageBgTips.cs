/*
 * Toggles two decoration objects from TimeBase's range callback: ban for ranges above 2, hiru
 * otherwise. When hiru is turned on from hidden, all images under this object fade in over two
 * seconds. At the same time, hiru's animations are set to loop, with fixed speeds for range 2 and
 * normal speed for ranges below 2.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MyPageBgTips : MonoBehaviour
{
    public GameObject hiru;
    public GameObject ban;
    public TimeBase timeBase;
    // Use this for initialization
    void Awake()
    {
        timeBase.changeBgTips = (int range, bool hasSet) =>
        {
            if (range > 2)
            {
                hiru.SetActive(false);
                ban.SetActive(true);
            }
            else
            {
                // The fade and animation setup run only when hiru is not already active, so
                // repeated callbacks in ranges up to 2 do not restart them.
                if (!hiru.activeInHierarchy)
                {
                    // Collects every Image under this object, including inactive ones.
                    Image[] imgList = GetComponentsInChildren<Image>(true);
                    for (int i = 0; i < imgList.Length; i++)
                    {
                        imgList[i].color = new Color(1, 1, 1, 0);
                        imgList[i].DOColor(Color.white, 2f);
                    }
                    Animation[] animationList = hiru.GetComponentsInChildren<Animation>();
                    for (int i = 0; i < animationList.Length; i++)
                    {
                        string clip = animationList[i].clip.name;
                        animationList[i][clip].wrapMode = WrapMode.Loop;
                        if (range == 2)
                        {
                            // In range 2 the speed depends on the animation's index in hierarchy
                            // order; indexes above 2 keep whatever speed they already had.
                            if (i == 0 || i == 2)
                            {
                                animationList[i][clip].speed = 1.1111112f;
                            }
                            else if (i == 1)
                            {
                                animationList[i][clip].speed = 1.28f;
                            }
                        }
                        else
                        {
                            animationList[i][clip].speed = 1f;
                        }
                    }
                    hiru.SetActive(true);
                }
                ban.SetActive(false);
            }
        };
    }
}
