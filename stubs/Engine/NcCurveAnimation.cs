// Stand-in for the FXMaker effects package's curve animation: keeps its settings and plays nothing.
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
	public bool m_bAutoDestruct;
	public void ResetAnimation() { }
	public void ResetPosition() { }
}
