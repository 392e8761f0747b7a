/*
 * Keeps a centred BoxCollider of 1340 by 760 on this object, adding one in Start if none exists;
 * Update restores that size whenever its x or y differs from the constants.
 */
using UnityEngine;

public class ModalDialog : MonoBehaviour {
    public const int ColWidth = 1340;
    public const int ColHeight = 760;

    private BoxCollider _collider;
    private int _screenWidth;
    private int _screenHeight;
	// Use this for initialization
	void Start () {
        _collider = gameObject.GetComponent<BoxCollider>();
        if (null == _collider)
        {
            _collider = gameObject.AddComponent<BoxCollider>();
        }
        _collider.center = Vector3.zero;
        SetSize();
	}
	
	// Update is called once per frame
	void Update () {
        if (_collider.size.x != ColWidth || _collider.size.y != ColHeight)
        {
            SetSize();
        }
    }

    void SetSize()
    {
        _collider.size = new Vector3(ColWidth, ColHeight, 0f);
    }

}
