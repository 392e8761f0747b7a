/*
 * Shows the sibling + and - buttons when the pointer enters this background, finding them by name
 * under the shared parent in Start; hiding them is left to InvestBtnFGUIEvent.
 */
using UnityEngine;

public class InvestBtnBGUIEvent : MonoBehaviour
{
    public HoverState hover_state = HoverState.NONE;
    public GameObject hoveredGO;
    private GameObject _goMinus;
    private GameObject _goPlus;

    // Use this for initialization
    void Start()
    {
        _goPlus = gameObject.transform.parent.FindChild("Button - +").gameObject;
        _goMinus = gameObject.transform.parent.FindChild("Button - -").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnHover(bool isOver)
    {
        if(isOver)
        {
            _goMinus.SetActive(true);
            _goPlus.SetActive(true);
        }
    }

    public enum HoverState
    {
        HOVER,
        NONE
    };
}
