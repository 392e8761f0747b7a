/*
 * Hides the sibling + and - buttons that InvestBtnBGUIEvent shows, both when the pointer leaves
 * this object and on a timed check.
 */
using UnityEngine;

public class InvestBtnFGUIEvent : MonoBehaviour {
    private float accTime;
    private const float TIMEOUT = 2f;

    private GameObject _goMinus;
    private GameObject _goPlus;
    private GameObject _goBg;
    // Use this for initialization
    void Start () {
        _goPlus = gameObject.transform.parent.FindChild("Button - +").gameObject;
        _goMinus = gameObject.transform.parent.FindChild("Button - -").gameObject;
        _goBg = gameObject.transform.parent.FindChild("UIButton-BG").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
        // After more than 2 s of accumulated frame time, a ray from the camera through the mouse
        // decides: hitting nothing, or any collider other than +, - or the background, hides both
        // buttons; the timer then restarts at zero, dropping any overshoot.
        accTime += Time.deltaTime;
        if (accTime > TIMEOUT)
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Utils.GetCamera()
                               .ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject != _goPlus && hit.collider.gameObject != _goMinus && hit.collider.gameObject != _goBg)
                {
                    _goMinus.SetActive(false);
                    _goPlus.SetActive(false);
                }
            }
            else
            {
                _goMinus.SetActive(false);
                _goPlus.SetActive(false);
            }
            accTime = 0f;
        }
    }

    public void OnHover(bool isOver)
    {
        if (!isOver)
        {
            _goMinus.SetActive(false);
            _goPlus.SetActive(false);
        }
    }
}
