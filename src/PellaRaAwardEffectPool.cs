/*
 * Keeps a growing pool of award-effect objects under "UI Root" and plays one on request.
 * GetInstance builds the host object on first use. ShowBigEffect takes an effect from
 * GetPellaRaAwardEffect and runs its Play coroutine on the main object, so playback does not
 * depend on this component. Test shows a random small award for a random seat.
 */
using UnityEngine;
using System.Collections.Generic;

public class PellaRaAwardEffectPool : MonoBehaviour {
	private GameObject itemTemple;
	private List<BigFinshAwardEffect> allPellaRaAwardEffectList;
	private static  PellaRaAwardEffectPool instance;
	private Vector2 rangeNum = new Vector2(1f, 10f);
	private int[] offesX = new int[]{0, 13, 26, 39, 52, 65, 78, 91};
	public static PellaRaAwardEffectPool GetInstance() {
		if (instance != null) {
			return instance;
		}
		GameObject obj = new GameObject ();
		obj.name = "PellaRaAwardEffectPool";
		obj.transform.parent = GameObject.Find ("UI Root").transform;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localPosition = new Vector3 (2.2f, 2.2f, 2.2f);
		// The pool component is added to the new object; its Awake sets up the singleton.
		instance = obj.AddComponent<PellaRaAwardEffectPool>();
		return instance;
	}

	// Use this for initialization
	void Awake () {
		// Awake re-registers this component as the singleton, overwriting any instance set
		// earlier.
		instance = this;
		if (itemTemple == null) {
			itemTemple = Resources.Load("Prefabs/UI/Room/PellaRaAward") as GameObject;
			// Instances cloned from the template start inactive until ShowBigEffect activates
			// them.
			itemTemple.SetActive(false);
		}
		if (allPellaRaAwardEffectList == null) {
			allPellaRaAwardEffectList = new List<BigFinshAwardEffect>();
		}
	}

	public void ShowBigEffect(int money, Vector3 _startPos, AudioClip coinClip, int seatId, int userId, bool shake) {
		BigFinshAwardEffect curPellaRaAwardEffect = GetPellaRaAwardEffect (userId);
		if (curPellaRaAwardEffect != null) {
			curPellaRaAwardEffect.gameObject.SetActive(true);
			Utils.GetMain().StartCoroutine(curPellaRaAwardEffect.Play(money, _startPos, coinClip, seatId, userId, shake));
		} else {
			Debug.LogError("Get one pellaRaAwardEffect fail!");
		}
	}

	/// <summary>
	/// First stops the first effect still playing for this user. It then reuses any other idle
	/// effect and assigns it to the user, or creates a new one.
	/// </summary>
	private BigFinshAwardEffect GetPellaRaAwardEffect(int userId) {
		BigFinshAwardEffect tempPellaRa = null;
		int tempIndex = -1;
		for (int i = 0; i < allPellaRaAwardEffectList.Count; i ++) {
			if (allPellaRaAwardEffectList[i] != null && allPellaRaAwardEffectList[i].IsPlaying && allPellaRaAwardEffectList[i].owerUserId == userId) {
				tempIndex = i;
				allPellaRaAwardEffectList[i].Stop();
				break;
			}
		}
		// Always true here, since tempPellaRa is still null at this point.
		if (tempPellaRa == null) {
			for (int i = 0; i < allPellaRaAwardEffectList.Count; i ++) {
				// The effect just stopped is skipped, so it is not the one handed back.
				if (tempIndex == -1 || tempIndex != i) {
					if (allPellaRaAwardEffectList[i] != null && !allPellaRaAwardEffectList[i].IsPlaying) {
						tempPellaRa = allPellaRaAwardEffectList[i];
						tempPellaRa.owerUserId = userId;
						break;
					}
				}
			}
		}
		if (tempPellaRa == null) {
			// With no idle effect available, a new instance is made and added; the list never
			// shrinks.
			GameObject tempItem = GameObject.Instantiate(itemTemple) as GameObject;
			tempItem.transform.parent = transform;
			tempItem.transform.localScale = Vector3.one;
			tempItem.transform.localRotation = Quaternion.identity;
			tempItem.transform.localPosition = Vector3.zero;
			tempPellaRa = tempItem.GetComponent<BigFinshAwardEffect>();
			allPellaRaAwardEffectList.Add(tempPellaRa);
		}
		return tempPellaRa;
	}

	public void Test() {
		// Unity's integer RandomRange excludes the upper bound, so the award is 1 to 9 and the
		// seat 0 to 3.
		ShowBigEffect(UnityEngine.Random.RandomRange((int)rangeNum.x, (int)rangeNum.y), Vector3.zero, null, 
		              UnityEngine.Random.RandomRange(0, 4), 10012, false);
	}
}
