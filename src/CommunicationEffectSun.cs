/*
 * Runs a sun effect through the attached Animation's "sun" clip. Each enable hides the stars and
 * triangles and starts the clip frozen. EnableEffect and DisableEffect resume or freeze it, and
 * Done fires the optional callback and a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using FenteLio;

public class CommunicationEffectSun : MonoBehaviour
{
    public Image sun;

    public List<GameObject> triangles;

    public float sunDelay = 1.2f;
    public float triangleDelay = 1.4f;
    public float inverval = 0.2f;

    public GameObject img_star;
    public GameObject img_star1;
    public float starDelay = 1.4f;

    public UnityAction action;

    public float defaultCircleRange = 256;

    Animation mAnima;
    public float growTime = 0;

    private void Awake()
    {
        mAnima = GetComponent<Animation>();
    }

    void OnEnable()
    {
        img_star.gameObject.SetActive(false);
        img_star1.gameObject.SetActive(false);
        for (int i = 0; i < triangles.Count; i++)
        {
            triangles[i].SetActive(false);
        }
        mAnima.Play("sun");
        // Setting speed to 0 right after Play holds the clip at its start until EnableEffect sets
        // it back to 1.
        mAnima["sun"].speed = 0;
    }

    private void Update()
    {

    }

    public void Done()
    {
        if (action != null)
        {
            action();
        }
        MyPage.GetInstance().PlaySEVoice(SESound.SE_023.ToString());
        Debug.Log("Done");
    }

    public void EnableEffect()
    {
        mAnima["sun"].speed = 1;
        MyPage.GetInstance().PlaySEVoice(SESound.SE_022.ToString());
    }

    public void DisableEffect()
    {
        mAnima["sun"].speed = 0;
    }

    /// <summary>
    /// Always defaultCircleRange here, with no dependence on growTime.
    /// </summary>
    public float range
    {
        get
        {
            return defaultCircleRange;
        }
    }
}
