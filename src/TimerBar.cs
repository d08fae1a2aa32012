/*
 * Scales a UI bar's height relative to the height it had at Awake.
 */
using UnityEngine;

public class TimerBar : MonoBehaviour
{
    float origHeight;
    RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        origHeight = rect.rect.height;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Example: with an original height of 100, a percent of 0.3 sets the height to 30, and a value
    /// of -0.5 sets it to 0.
    /// </summary>
    public void SetProgress(float percent)
    {
        percent = Mathf.Clamp(percent, 0, 1);
        rect.sizeDelta = new Vector2(rect.rect.width, percent * origHeight);
    }

    /// <summary>
    /// Like SetProgress but never shrinks the bar: the new height is the larger of the goal and the
    /// current height.
    /// </summary>
    public void SetProgressUp(float percent)
    {
        percent = Mathf.Clamp(percent, 0, 1);
        float goal = percent * origHeight;
        goal = Mathf.Max(goal, rect.rect.height);
        rect.sizeDelta = new Vector2(rect.rect.width, goal);
    }
}
