/*
 * Moves a UI element in a circle of radius 10 around its starting position, advancing 0.25 radians
 * each frame in a direction picked at random on every enable.
 */
using UnityEngine;

public class Worm : MonoBehaviour
{
    public RectTransform rectTransform;
    private float speed = 0;
    private Vector2 defaultPos;
    private const float ratio = 10;
    private float rate = 0;

    private void OnEnable()
    {
        float value = Random.Range(0.0f, 1.0f);
        rate = (value > 0.5f)?-0.25f:0.25f;
    }

    private void Start()
    {
        // Start runs only once, so re-enabling keeps the original centre while the angle continues
        // from where it stopped.
        defaultPos = rectTransform.anchoredPosition;
    }
    
    private void Update()
    {
        float x = Mathf.Cos(speed) * ratio;
        float y = Mathf.Sin(speed) * ratio;
        rectTransform.anchoredPosition = new Vector2(x + defaultPos.x, y + defaultPos.y);
        speed += rate;
    }


}
