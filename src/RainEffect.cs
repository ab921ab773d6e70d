/*
 * Plays a rain effect in one of two ways. Play fades each line's CanvasGroup in on a staggered
 * schedule, then hides the object and runs the callback. PlayAnimation and StopAnimation instead
 * run the attached Animation clip and fade the whole object through a lazily added CanvasGroup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;

public class RainEffect : MonoBehaviour
{
    CanvasGroup mCanvasGroup;

    public List<GameObject> lines;

    public float interval = 0.5f;
    public float duration = 1;

    UnityAction complete;

    private void Awake()
    {
    }

    public void Play(UnityAction action = null)
    {
        complete = action;
        gameObject.SetActive(true);
        Reset();
        for (int i = 0; i < lines.Count; i++)
        {
            StartCoroutine(_Play(i * interval, lines[i].GetComponent<CanvasGroup>()));
        }
        // With 3 lines and the defaults, lines start at 0, 0.5 and 1 s, the last fades in by 2 s,
        // and Complete fires at 2.5 s.
        Invoke("Complete", interval * lines.Count + duration);
    }

    public void PlayAnimation()
    {
        if(mCanvasGroup == null)
        {
            mCanvasGroup = gameObject.AddComponent<CanvasGroup>();
            mCanvasGroup.interactable = false;
        }
        mCanvasGroup.alpha = 1;

        gameObject.SetActive(true);
        Animation sAnimation = GetComponent<Animation>();
        sAnimation.Play(sAnimation.clip.name);
    }

    public void StopAnimation()
    {
        // mCanvasGroup is only created in PlayAnimation, so this needs a prior PlayAnimation call.
        mCanvasGroup.DOFade(0, 1);
        Animation sAnimation = GetComponent<Animation>();
        sAnimation.Stop();
    }


    void Complete()
    {
        gameObject.SetActive(false);
        if (complete != null)
        {
            complete();
        }
    }

    void Reset()
    {
        StopAllCoroutines();
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    IEnumerator _Play(float delay, CanvasGroup cg)
    {
        yield return new WaitForSeconds(delay);
        float t = 0;
        while (t < duration)
        {
            cg.alpha = t / duration;
            t += Time.deltaTime;
            yield return null;
        }
    }
}
