/*
 * Drives one room model in a lobby, where each instance is named after a bet value. When the
 * TouchEvent on its grandparent reports a different selected id, the matching model plays its
 * animation at full speed and shows its effect objects. All other rooms slow to a tenth and hide
 * theirs. Start finds the effect child that matches the name, and Update compares the shared id
 * each frame with the last one seen.
 */
using UnityEngine;

public class Hall3DUI : MonoBehaviour {

    private bool _selectedBool = false;

    private Transform _myTransfrom;
    private TouchEvent _myTouch;
    private const int NUM_OF_BET = 5;
    /// <summary>
    /// Bet values, compared as text with the object name; the value at array index n selects the
    /// child FX_ n+1.
    /// </summary>
    private int[] _iBetvalue = new int[5]{10,100,500,1000,1};
    /// <summary>
    /// Last selected id seen; it starts at 0, so a nonzero id on the first frame triggers
    /// selectedEvent at once.
    /// </summary>
    private int _tmpID;
    private Animation _myAnimation;

    private GameObject _FxObj;
    private GameObject _Room100Obj;
	// Use this for initialization
	void Start () {
        _myTransfrom = transform;
        _myTouch = _myTransfrom.parent.parent.GetComponent<TouchEvent>();
        
        string FxName = "FX_";
        if (_myTransfrom.gameObject.name == _iBetvalue[0].ToString())
        {
            _FxObj = _myTransfrom.FindChild(FxName + "1").gameObject;
        }
        else if (_myTransfrom.gameObject.name == _iBetvalue[1].ToString())
        {
            _FxObj = _myTransfrom.FindChild(FxName + "2").gameObject;
        }
        else if (_myTransfrom.gameObject.name == _iBetvalue[2].ToString())
        {
            _FxObj = _myTransfrom.FindChild(FxName + "3").gameObject;
        }
        else if (_myTransfrom.gameObject.name == _iBetvalue[4].ToString())
        {
            _FxObj = _myTransfrom.FindChild(FxName + "5").gameObject;
        }
        else if (_myTransfrom.gameObject.name == _iBetvalue[3].ToString())
        {
            // The 1000 room keeps its effect under a bone and has one more object that is shown
            // and hidden together with it.
            _FxObj = _myTransfrom.FindChild("Bone115/"+FxName + "4").gameObject;
            _Room100Obj = _myTransfrom.FindChild("Dummy012/shanguang_gold (4)").gameObject;
        }
        _myAnimation = _myTransfrom.GetComponent<Animation>();
	}
	

	// Update is called once per frame
	void Update () {
        
        if (_myTouch._Hall3DId !=  _tmpID)
        {
            selectedEvent();
        }
	}

    /// <summary>
    /// Speed is set on the state of the default clip, so an unselected room keeps animating, only
    /// slowly, instead of stopping.
    /// </summary>
    private void selectedEvent()
    {
        _tmpID = _myTouch._Hall3DId;
        if (_myTransfrom.gameObject.name == _myTouch._Hall3DId.ToString())
        {
            _selectedBool = true;
            string tempName0 = _myAnimation.clip.name;
            _myAnimation[tempName0].speed = 1;
        }
        else
        {
            _selectedBool = false;
            string tempName = _myAnimation.clip.name;
            _myAnimation[tempName].speed = 0.1f;
        }
        if (!_selectedBool)
        {
            if (_FxObj != null)
            {
                _FxObj.SetActive(false);
            }
            if (_Room100Obj != null)
                _Room100Obj.SetActive(false);
        }
        else
        {
            if (_FxObj != null)
            {
                _FxObj.SetActive(true);
            }
            if (_Room100Obj != null)
                _Room100Obj.SetActive(true);
        }
    }
}
