/*
 * Hides a Text component at startup; after ShowDelay is called, it waits half a second, then shows
 * the text and plays this object's AudioSource once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFadeIn : MonoBehaviour
{
    float t;
    bool started;
    const float delay = 0.5f;
    Text textComponent;

    private void Awake()
    {
        textComponent = GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        textComponent.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(started)
        {
            t += Time.deltaTime;
            // Clearing started makes the text reveal and sound happen only once for each ShowDelay
            // call.
            if(t >= delay)
            {
                textComponent.enabled = true;
                GetComponent<AudioSource>().Play();
                started = false;
            }
        }
    }

    public void ShowDelay()
    {
        started = true;
        t = 0;
    }
}
