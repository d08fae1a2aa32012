/*
 * Applies a full-screen material each frame, setting its noise level (driven by Hummer) and a
 * black-out amount that grows after TriggerClose, then renders into rtOut.
 */
using UnityEngine;

public class PostProcess : MonoBehaviour
{
    public RenderTexture rtOut;
    public Material mat;
    public float noise;
    public float close;
    const float kCloseTime = 0.1f;
    float t;
    bool closing;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(closing)
        {
            t += Time.deltaTime;
            // The timer stops at 1 second, and the clamp below holds it there.
            if (t >= 1.0f)
                closing = false;
        }
        t = Mathf.Clamp(t, 0.0f, 1.0f);
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        mat.SetFloat("_Cheese", Time.realtimeSinceStartup);
        mat.SetFloat("_NoiseScale", noise);
        // Because the value is divided by 0.1, it reaches 1 after 0.1 seconds and rises to 10 by
        // the time closing stops.
        mat.SetFloat("_BlackClose", t/kCloseTime);
        Graphics.Blit(src, rtOut, mat);
    }

    public void TriggerClose()
    {
        closing = true;
    }

    public void Restart()
    {
        closing = false;
        t = 0;
    }
}
