/*
 * Reusable explosion effect. Awake gathers the NcCurveAnimation components on the direct children
 * of _parentTran and hides the object. PlayExplode shows it, rewinds those animations, moves it to
 * the given point and plays the two particle systems; FinishExplode hides it again. isExploding is
 * the flag ExplodeManager checks to tell a busy instance from a free one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explode : MonoBehaviour {

    public Transform _parentTran;

    private List<NcCurveAnimation> _allNcAnisList;

    public ParticleSystem attack_shuihua;
    public ParticleSystem attack_qipao;

    public bool isExploding = false;

	// Use this for initialization
	void Awake () {
        if(_parentTran != null)
        {
            _allNcAnisList = new List<NcCurveAnimation>();
            // Only direct children are scanned; animations on deeper descendants are neither
            // collected nor rewound.
            int _childCount = _parentTran.childCount;
            for(int i =0; i < _childCount; i++)
            {
                NcCurveAnimation _anis = _parentTran.GetChild(i).GetComponent<NcCurveAnimation>();
                if(_anis != null)
                {
                    // With auto-destruct off, the curve animations do not remove their objects
                    // after playing, so the same effect can be replayed.
                    _anis.m_bAutoDestruct = false;
                    _allNcAnisList.Add(_anis);
                }
            }
        }
        this.gameObject.SetActive(false);
	}

    private void RestExplode()
    {
        if(_allNcAnisList != null)
        {
            for(int i = 0; i < _allNcAnisList.Count;i++)
            {
                if(_allNcAnisList[i]!=null)
                {
                    _allNcAnisList[i].ResetAnimation();
                    _allNcAnisList[i].ResetPosition();
                }
            }
            
        }
    }

    public void PlayExplode(Vector3 _pos)
    {
        this.gameObject.SetActive(true);
        RestExplode();
        this.transform.position = _pos;
        isExploding = true;
		if (attack_shuihua!=null) {
			attack_shuihua.Play();
		}
		if (attack_qipao!=null) {
			attack_qipao.Play();
		}
    }

    public void FinishExplode()
    {
        isExploding = false;
        if(this.gameObject!=null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public bool IsExploding()
    {
        return isExploding;
    }

}
