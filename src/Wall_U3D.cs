/*
 * Places a wall at one edge of the screen-scale space: left, right, top or bottom at 0.5 from the
 * center on one axis. It keeps the z it started with and resets its rotation. It is placed again
 * whenever the viewport's pixel size changes, and every frame its Body child is snapped back to
 * zero local position.
 */
using UnityEngine;

public class Wall_U3D : MonoBehaviour {

    public enum Position {
        Left,
        Top,
        Right,
        Bottom
    }

    public Position position;
    /// <summary>
    /// The z from Start is reused for every placement, so only x and y follow the screen.
    /// </summary>
    private float _originalZ;

    /// <summary>
    /// Viewport size in pixels (screen size times the main camera rect) from the last check; a
    /// change triggers placement again.
    /// </summary>
    private float _lastWidth;
    private float _lashHeight;
    private Transform _childBody;
    // Use this for initialization
    void Start() {

        this.transform.rotation = Quaternion.identity;
        this._originalZ = this.transform.position.z;

        // Records the starting size so the first Update doesn't place the wall again.
        this._lastWidth = Screen.width * Camera.main.rect.width;
        this._lashHeight = Screen.height * Camera.main.rect.height;
        SetPos();

        // Found after the first placement; Update needs this child every frame.
        _childBody = this.transform.FindChild("Body");
    }

    // Update is called once per frame
    void Update() {

        // Runs before the size check, so the Body offset resets every frame even when nothing else
        // changes.
        SetChild();
        float width = Screen.width * Camera.main.rect.width;
        float height = Screen.height * Camera.main.rect.height;
        if (width == _lastWidth && height == _lashHeight)
        {
            return;
        }
        SetPos();

    }

    void SetPos() {

        Vector3 vec3Pos = Vector3.zero;
        switch (position)
        {
            case (Position.Left):
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                // Example: Left maps the point (-0.5, 0) to the world position of the left edge's
                // midpoint.
                vec3Pos = Utils.ScreenScale2World(new Vector2(-0.5f, 0));
                break;
            case (Position.Right):
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                vec3Pos = Utils.ScreenScale2World(new Vector2(0.5f, 0f));
                break;
            case (Position.Top):
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                vec3Pos = Utils.ScreenScale2World(new Vector2(0f, 0.5f));
                break;
            case (Position.Bottom):
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                vec3Pos = Utils.ScreenScale2World(new Vector2(0f, -0.5f));
                break;
            // An unknown value leaves x and y at zero, which puts the wall at the center.
            default:
                break;
        }
        vec3Pos.z = _originalZ;
        transform.position = vec3Pos;
    }

    void SetChild()
    {
        _childBody.localPosition =Vector3.zero;
    }
}
