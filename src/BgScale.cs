/*
 * Scales the background sprite's transform so the sprite stays large enough for the current screen
 * and main-camera viewport. Start caches the original scale, the sprite's pixel size and the UI
 * Root's minimum and maximum heights, then sizes once. Update sizes again whenever the screen size
 * or the viewport rect differs from the values SetSize stored last time.
 */
using UnityEngine;

public class BgScale : MonoBehaviour {

	private Vector3 _normalScale;
	private int _originalWidth;
	private int _originalHeight;
	private int _oldWidth;
	private int _oldHeight;
    private float _viewPortWidth;
    private float _viewPortHeight;

    private int _minHeight;
    private int _maxHeight;
    // Use this for initialization
    void Start () {
	
		// Base scale that every computed factor multiplies, so repeated resizes never compound.
		_normalScale = gameObject.transform.localScale;
		UISprite sprite = gameObject.GetComponent<UISprite>();
		_originalWidth = sprite.width;
		_originalHeight = sprite.height;

        UIRoot tempRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
        _minHeight = tempRoot.minimumHeight;
        _maxHeight = tempRoot.maximumHeight;
		SetSize();
	}
	
	// Update is called once per frame
    void Update()
    { 
        // The viewport height is compared here even though SetSize uses only the viewport width.
        if (Screen.width != _oldWidth || Screen.height != _oldHeight ||
            _viewPortWidth != Camera.main.rect.width || _viewPortHeight != Camera.main.rect.height)
		{
			SetSize();
		}
	}
	
	void SetSize()
	{
		float scaleNow;
        // Example: a 1920x1080 screen, full-width viewport and a 1280x720 sprite give 1.5 for both
        // factors.
        float _widthScale = Screen.width * Camera.main.rect.width/ _originalWidth;
        float _heightScale = (float)Screen.height/_originalHeight;
		if(Screen.height <= _minHeight)
		{
			// Example with the minimum clamp: minHeight 720, screen 800x600, sprite 1280x720 gives
			// widthScale 0.625 / 0.833 = 0.75 and heightScale 1, so 1 is used.
			_widthScale /= _heightScale;
			
			_heightScale = (float)_minHeight / (float)_originalHeight;
		}
		else if(Screen.height >= _maxHeight)
		{
			_widthScale /= _heightScale;
			_heightScale = (float)_maxHeight / (float)_originalHeight ;
		}
		
			// The larger factor wins, so the sprite covers both axes.
			if(_widthScale >= _heightScale)
			{			
				scaleNow = _widthScale;
				gameObject.transform.localScale = _normalScale * scaleNow;
			}
			else
			{
				scaleNow = _heightScale;
				gameObject.transform.localScale = _normalScale * scaleNow;
			}
		
		
		_oldWidth = Screen.width;
		_oldHeight = Screen.height;

        _viewPortWidth = Camera.main.rect.width;
        _viewPortHeight = Camera.main.rect.height;
	}
}
