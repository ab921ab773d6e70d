/*
 * Three-panel switcher. Selecting an id zooms that panel to full scale at its own position and
 * moves a bar beside it, while the other panels shrink to 65% and move to positions that depend on
 * which panel is selected. Two handle images fade so that handler1 shows only for id 0 and
 * handler2 only for id 1. The position tables are indexed by panel id, so list can hold at most
 * three panels, and Start must build the tables before any switch.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwitchEffect : MonoBehaviour
{
    public List<RectTransform> list;
    public RectTransform bar;
    /// <summary>
    /// Scale applied to every panel that is not selected.
    /// </summary>
    private const float rate = 0.65f;
    /// <summary>
    /// Target anchored position for each panel when that panel is the selected one.
    /// </summary>
    private List<Vector2> vectorZoomInList;
    /// <summary>
    /// Positions for unselected panels when panel 1 is selected.
    /// </summary>
    private List<Vector2> vectorZoomOutList;
    /// <summary>
    /// Positions for unselected panels when panel 0 is selected.
    /// </summary>
    private List<Vector2> vectorZoomOutList1;
    /// <summary>
    /// Positions for unselected panels when panel 2 is selected.
    /// </summary>
    private List<Vector2> vectorZoomOutList2;
    /// <summary>
    /// Bar y for each selected panel: 85, 0 and -85 for ids 0 to 2.
    /// </summary>
    private List<int> barPosList;
    public float interval = 0.25f;
    public UnityAction<int> checkCurrentID;
    public Image handler1;
    public Image handler2;
    private int currentID = 0;
    private void Start()
    {
        vectorZoomInList = new List<Vector2>();
        vectorZoomInList.Add(new Vector2(40, 85));
        vectorZoomInList.Add(new Vector2(40, 0));
        vectorZoomInList.Add(new Vector2(0, 15));

        vectorZoomOutList = new List<Vector2>();
        vectorZoomOutList.Add(new Vector2(40, 130));
        vectorZoomOutList.Add(new Vector2(40, 0));
        vectorZoomOutList.Add(new Vector2(0, -25));

        vectorZoomOutList1 = new List<Vector2>();
        vectorZoomOutList1.Add(new Vector2(40, 130));
        vectorZoomOutList1.Add(new Vector2(40, -50));
        vectorZoomOutList1.Add(new Vector2(0, -25));

        vectorZoomOutList2 = new List<Vector2>();
        vectorZoomOutList2.Add(new Vector2(40, 130));
        vectorZoomOutList2.Add(new Vector2(40, 45));
        vectorZoomOutList2.Add(new Vector2(0, 0));

        barPosList = new List<int>();
        barPosList.Add(85);
        barPosList.Add(0);
        barPosList.Add(-85);

        // The first switch selects panel 0, so handler1 starts out visible.
        SwitchObject(0);
    }

    public void SwitchObject(int id)
    {
        // Set before _SwitchObject because ZoomOut reads currentID to choose its position table.
        currentID = id;
        switch (id) {
            case 0:
                handler1.DOColor(new Color(1, 1, 1, 1), interval);
                handler2.DOColor(new Color(1, 1, 1, 0), interval);
                break;
            case 1:
                handler1.DOColor(new Color(1, 1, 1, 0), interval);
                handler2.DOColor(new Color(1, 1, 1, 1), interval);
                break;
            case 2:
                handler1.DOColor(new Color(1, 1, 1, 0), interval);
                handler2.DOColor(new Color(1, 1, 1, 0), interval);
                // Any other id leaves the handles as they are. An id with no matching panel zooms
                // every panel out and never calls checkCurrentID.
                break;
        }
        _SwitchObject(id);
    }

    private void _SwitchObject(int id)
    {
        int listCount = list.Count;
        for (int i = 0; i < listCount; i++) {
            if (id == i) {
                ZoomIn(i);
                if (checkCurrentID != null) {
                    // Fires only when the id matches a panel in the list.
                    checkCurrentID(id);
                }
            }
            else {
                ZoomOut(i);
            }
        }
    }

    private void ZoomIn(int id)
    {
        RectTransform rectTransform = list[id];
        Vector2 pos = vectorZoomInList[id];

        // Panels that carry a TextScrollSlider learn their zoom state, because the slider shows
        // its value only while zoomed.
        TextScrollSlider screenSlider = rectTransform.GetComponent<TextScrollSlider>();
        if (screenSlider != null) {
            screenSlider.isZoom = true;
        }

        rectTransform.DOAnchorPos(pos, interval);
        rectTransform.DOScale(1, interval);
        SetItem(rectTransform.GetComponent<CanvasGroup>(), true, id);
        bar.DOAnchorPosY(barPosList[id], interval);
    }

    private void ZoomOut(int id)
    {
        Vector2 pos = Vector2.zero;
        RectTransform rectTransform = list[id];
        if (currentID == 0) {
            // For example, with panel 0 selected, panel 1 moves to (40,-50) and panel 2 to
            // (0,-25).
            pos = vectorZoomOutList1[id];
        }
        else if (currentID == 2) {
            pos = vectorZoomOutList2[id];
        }
        else {
            pos = vectorZoomOutList[id];
        }

        TextScrollSlider screenSlider = rectTransform.GetComponent<TextScrollSlider>();
        if (screenSlider != null) {
            screenSlider.isZoom = false;
        }
        rectTransform.DOAnchorPos(pos, interval);
        rectTransform.DOScale(rate, interval);
        SetItem(rectTransform.GetComponent<CanvasGroup>(), false, id);
    }

    private void SetItem(CanvasGroup canvasGroup, bool isActive, int id)
    {
        // Every panel needs a CanvasGroup. Only panel 2 also switches raycast blocking; panels 0
        // and 1 keep their raycast setting and only lose interactability.
        canvasGroup.interactable = isActive;
        if (id == 2) {
            canvasGroup.blocksRaycasts = isActive;
        }
    }
}
