/*
 * Blinks a sliced frame sprite over this object and then removes it. DisplayFrame builds the frame
 * from the UIElement2 atlas using the public width, height and depth. It toggles the frame off and
 * on every 0.1 seconds, fifteen times (about three seconds), then destroys the frame and this
 * component.
 */
using UnityEngine;
using System.Collections;

public class Highlight : MonoBehaviour
{
    void Start () 
    {
        
	}
	
	void Update () 
    {
	
	}

    public int width;
    public int height;
    public int depth;

    IEnumerator DisplayFrame()
    {
        GameObject frame = new GameObject();
        frame.name = "Frame";
        frame.transform.parent = transform;
        frame.transform.localPosition = Vector3.zero;
        UISprite uis = frame.AddComponent<UISprite>();
        uis.type = UIBasicSprite.Type.Sliced;
        uis.depth = depth;
        uis.atlas = Resources.Load<UIAtlas>("Sprites/_UI/UIElement2");
        uis.spriteName = "Frame";
        uis.width = width;
        uis.height = height;

        for (int i = 0; i < 15; i ++)
        {
            yield return new WaitForSeconds(0.1f);

            // The frame may be destroyed elsewhere during a wait; Unity's null check then ends the
            // coroutine early.
            if (null == frame)
            {
                yield break;
            }

            frame.SetActive(false);

            yield return new WaitForSeconds(0.1f);

            if (null == frame)
            {
                yield break;
            }

            frame.SetActive(true);
        }

        GameObject.Destroy(frame);
        GameObject.Destroy(this);
    }

}
