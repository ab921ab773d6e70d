/*
 * Swaps a clone object for a real item under a staggered dust effect. Each line's CanvasGroup
 * fades in, waits, then fades out, while the clone fades out and the item fades in. Finally the
 * callback runs and both the clone and this effect are destroyed. All timings derive from
 * interval, duration and the number of lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class DustEffect : MonoBehaviour
{
    public List<GameObject> lines;

    private float interval = 0.3f;
    private float duration = 0.5f;

    UnityAction complete;

    GameObject mClone;
    GameObject mItem;

    public void Play(GameObject clone, GameObject item, UnityAction action = null)
    {
        complete = action;
        gameObject.SetActive(true);
        Reset();
        mClone = clone;
        mItem = item;
        for (int i = 0; i < lines.Count; i++)
        {
            StartCoroutine(_Play(i * interval, lines[i].GetComponent<CanvasGroup>()));
        }
        // With 4 lines the base time is 0.3*4+0.5 = 1.7 s: the clone fades over 1.7 s, the item
        // fades in from 1.7 s to 3.4 s, and Complete fires at 3.4 s.
        Invoke("Complete", (interval * lines.Count + duration) * 2);
        StartCoroutine(_Hide(interval * lines.Count + duration));
        StartCoroutine(_Show(interval * lines.Count + duration, interval * lines.Count + duration));
    }

    void Half()
    {
        mClone.SetActive(false);
        mItem.SetActive(true);
    }

    void Complete()
    {
        if (complete != null)
        {
            complete();
        }
        mItem.GetComponent<CanvasGroup>().alpha = 1;
        Destroy(mClone);
        Destroy(gameObject);
    }

    void Reset()
    {
        // Stopping coroutines first keeps a repeated Play from running two timelines at once.
        StopAllCoroutines();
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    IEnumerator _Hide(float duration)
    {
        CanvasGroup cg = mClone.GetComponent<CanvasGroup>();
        float t = 1;
        while (t>0)
        {
            t -= Time.deltaTime / duration;
            cg.alpha = t;
            yield return null;
        }
    }
    
    IEnumerator _Show(float delay,float duration)
    {
        yield return new WaitForSeconds(delay);
        CanvasGroup cg = mItem.GetComponent<CanvasGroup>();
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            cg.alpha = t;
            yield return null;
        }
    }

    IEnumerator _Play(float delay,CanvasGroup cg)
    {
        yield return new WaitForSeconds(delay);
        float t = 0;
        while (t < duration)
        {
            cg.alpha = t / duration;
            // t grows at 1/duration per second but stops at duration, so with duration 0.5 this
            // fade takes 0.25 s.
            t += Time.deltaTime / duration;
            yield return null;
        }
        yield return new WaitForSeconds(lines.Count * interval);
        Half();
        while (t > 0)
        {
            cg.alpha = t / duration;
            t -= Time.deltaTime / duration;
            yield return null;
        }
    }
}
