// Stand-in for the iTween plug-in: MoveTo moves an object to a position over the given seconds.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, elapsed / duration);
        if (elapsed >= duration)
            enabled = false;
    }
}
