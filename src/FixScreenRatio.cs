/*
 * Keeps the camera's view at 16:9 by setting its viewport rect to letterbox or pillarbox, and
 * recomputes it whenever Update sees the screen size change. For a perspective camera Start also
 * scales the field of view once, by 1 + (height/width - 0.5625).
 */
using UnityEngine;

public class FixScreenRatio : MonoBehaviour {
	private int _oldScreenWidth;
	private int _oldScreenHeight;	
	private float rate1;
	private float rate2;
	Camera camera;
	// Use this for initialization
	void Start ()
	{
		_oldScreenWidth = Screen.width;
		_oldScreenHeight = Screen.height;

		camera = GetComponent<Camera>();

		if(!camera.orthographic)
		{
			rate1 = 0.5625f;//1080/1920
			Rect cameraRect = camera.rect;
			rate2 = (float)Screen.height/(float)Screen.width;
			// E.g. 1920x1080 gives 0.5625 and leaves the FOV unchanged, while 1024x768 gives 0.75
			// and multiplies it by 1.1875.
			camera.fieldOfView = camera.fieldOfView * (1 + (rate2 - rate1));
		}
		Scale();
	}
	
	void Update ()
	{
		if(Screen.width!=_oldScreenWidth || Screen.height!=_oldScreenHeight)
		{
			Scale();
			
			_oldScreenWidth = Screen.width;
			_oldScreenHeight = Screen.height;
		}
	}
	
	void Scale()
	{
		float newRatio = 16/9f;
        float ratio = (float)Screen.width / (float)Screen.height;
        float modify = ratio / newRatio;
        // E.g. 1024x768 gives ratio 1.333 and modify 0.75, so the rect height is 0.75 with y
        // 0.125, leaving bars above and below.
        if (modify < 1)
        {
            Rect tmpRect = camera.rect;
            tmpRect.width = 1.0f;
            tmpRect.height = modify;
            tmpRect.x = 0f;
            tmpRect.y = (1 - modify) / 2;
            camera.rect = tmpRect;
        }
        else
        {
            // E.g. 2520x1080 gives modify 1.3125, width 0.762 and x 0.119, leaving bars at the
            // sides; exactly 16:9 fills the screen.
            float widthR = 1f / modify;
            Rect tmpRect = camera.rect;
            tmpRect.width = widthR;
            tmpRect.height = 1.0f;
            tmpRect.x = (1-widthR)/2;
            tmpRect.y = 0f;
            camera.rect =tmpRect;
        }
	}
}	
