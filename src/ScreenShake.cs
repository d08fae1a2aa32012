/*
 * Jolts this UI element's rotation and position by random amounts that fade out over 0.2 seconds
 * after each Shake call.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    float shake = 0;
    Vector3 basePos;
    RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        basePos = rt.position;
    }

    public void Shake()
    {
        shake = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {

        rt.rotation = Quaternion.Euler(0, 0, Random.Range(-shake, shake));
        // The shake decays at 5 per second, so a full shake lasts 0.2 seconds; the offset is at
        // most 10 units and the tilt at most 1 degree.
        shake = Mathf.Max(0.0f, shake - Time.deltaTime * 5);

        rt.position = basePos + new Vector3(Random.Range(-shake, shake) * 10, Random.Range(-shake, shake) * 10, 0);
    }
}
