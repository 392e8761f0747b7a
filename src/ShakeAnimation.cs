/*
 * Jitters a widget around the local position it had when it was enabled, for the length of the
 * UITweener run. When the tween finishes, it snaps the widget back to that position.
 */
using UnityEngine;

public class ShakeAnimation : UITweener
{
    public float fPosRadius;

    Vector3 v3PosOld;

    void Awake ()
    {
        // Starts disabled, so the shake runs only once something enables the tweener; enabling it
        // also captures the rest position in OnEnable.
        enabled = false;
    }

    void OnEnable()
    {
        v3PosOld = transform.localPosition;

    }

    // Update is called once per frame
    protected override void OnUpdate (float factor, bool isFinished)
    {
        if (isFinished == false) {
            Vector3 temp = v3PosOld;
            if (temp.x > v3PosOld.x) {
                temp.x += Random.Range (-fPosRadius, 0f);
            } else {
                temp.x += Random.Range (0f, fPosRadius);
            }
            if (temp.y > v3PosOld.y) {
                temp.y += Random.Range (-fPosRadius, 0f);
            } else {
                temp.y += Random.Range (0f, fPosRadius);
            }
            transform.localPosition = temp;
        } else {
            transform.localPosition = v3PosOld;
        }
    }
}
