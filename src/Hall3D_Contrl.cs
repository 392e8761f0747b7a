/*
 * Highlights the selected room model in the hall. Each model reads the selected id from the
 * TouchEvent on its grandparent and compares it with its own object name. Start picks the effect
 * child for that name: "2", "10" and "50" map to FX_1 to FX_3, while "100" and "1" map to FX_4 and
 * FX_5 under Bone115 plus a gold-flash object. Update polls for a changed id and reapplies the
 * state.
 */
using UnityEngine;

public class Hall3D_Contrl : MonoBehaviour {
	
	bool _selectedBool;
	Transform _myTransfrom;
	GameObject _FxObj;
	GameObject _Room100Obj;
	TouchEvent _myTouch;
	/// <summary>
	/// Starts at 0, so nothing runs until the shared id differs from 0.
	/// </summary>
	int _tmpID;
	string[] names = {"2", "10", "50", "100", "1"};
	Animation _myAnimation;
	
	void Start () 
	{
		_selectedBool = false;
		_myTransfrom = transform;
		// Needs a TouchEvent two levels up; Update reads it every frame.
		_myTouch = _myTransfrom.parent.parent.GetComponent<TouchEvent>();
		
		string a = "FX_";
		
		if(gameObject.name == names[0])
		{
			_FxObj = _myTransfrom.FindChild(a + "1").gameObject;
		}
		else if(gameObject.name == names[1])
		{
			_FxObj = _myTransfrom.FindChild(a + "2").gameObject;
		}
		else if(gameObject.name == names[2])
		{
			_FxObj = _myTransfrom.FindChild(a + "3").gameObject;
		}
		else if(gameObject.name == names[4])
		{
			_FxObj = _myTransfrom.FindChild("Bone115/" + a + "5").gameObject;
			_Room100Obj = _myTransfrom.FindChild("Dummy012/shanguang_gold (5)").gameObject;	
		}
		else if(gameObject.name == names[3])
		{
			_FxObj = _myTransfrom.FindChild("Bone115/" + a + "4").gameObject;
			_Room100Obj = _myTransfrom.FindChild("Dummy012/shanguang_gold (4)").gameObject;
		}
		_myAnimation = _myTransfrom.GetComponent<Animation>();
	}
	
	void Update () 
	{
		if( _myTouch._Hall3DId != _tmpID )
		{
			selectedEvent();
		}
	}
	
	void selectedEvent()
	{
		_tmpID = _myTouch._Hall3DId;
		// A match plays the room animation at full speed and turns the effects on; any other room
		// slows to 0.1 speed and turns them off.
		if(gameObject.name == _myTouch._Hall3DId.ToString())
		{
			_selectedBool = true;
			_myAnimation["4rooms_by3dmo1202"].speed = 1;
		}
		else
		{
			_selectedBool = false;
			_myAnimation["4rooms_by3dmo1202"].speed = 0.1f; 
		}
		
		if(_selectedBool == false)
		{
			_FxObj.SetActive(false);
			
			// Only the "100" and "1" rooms have this object, so it stays null elsewhere.
			if(_Room100Obj != null)
			{
				_Room100Obj.SetActive(false);
			}
		}
		else
		{
			_FxObj.SetActive(true);
			
			if(_Room100Obj != null)
			{
				_Room100Obj.SetActive(true);
			}
		}
		
	}
}
