using UnityEngine;

/// <summary>
/// Briefly swells the hum volume and screen noise after each accepted press.
/// </summary>
public class Hummer : MonoBehaviour
{
    float baseVolume;

    public AudioSource sample;
    public PostProcess pp;

    const float seqLength = 0.6f;
    float t;
    // Start is called before the first frame update
    void Start()
    {
        baseVolume = sample.volume;
    }

    // Update is called once per frame
    void Update()
    {
        if(t > 0)
        {
            t -= Time.deltaTime;
            // Half a sine over 0.6 s: 0 at the bump, peak 1 at 0.3 s, back to 0 at the end.
            float shape = Mathf.Sin((1 - t/seqLength) * Mathf.PI);
            // Maps shape 0..1 onto baseVolume..1, e.g. base 0.4 at peak gives full volume.
            sample.volume = shape * (1 - baseVolume) + baseVolume;
            pp.noise = shape * 0.5f;
        }
        else
        {
            sample.volume = baseVolume;

        }
    }

    public void Bump()
    {
        // Repeated bumps restart the swell rather than stacking.
        t = seqLength;
    }
}
