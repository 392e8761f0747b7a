/*
 * Unity component that only exposes a LogoPanel reference set in the inspector.
 */
using UnityEngine;

public class MovieMgr : MonoBehaviour
{
    public GameObject LogoPanel;
}
