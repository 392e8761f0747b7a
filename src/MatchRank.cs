/*
 * Fills four fixed rank slots, UISprite-Item0 to Item3, from the start of the list. Slots past the
 * list's end get an empty name and reward, and entries beyond four are ignored. The list must not
 * be null; for example, two entries fill slots 0 and 1 and blank slots 2 and 3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MatchRank : MonoBehaviour
{

	public void SetRank(List<TournamentRank> list)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject rank = gameObject.transform.FindChild("UISprite-Item" + i.ToString()).gameObject;
			if (i < list.Count)
			{
				SetRankItem(rank, list[i]);
			}
			else
			{
				SetRankItem(rank, null);
			}
		}
	}

	private void SetRankItem(GameObject gameObj, TournamentRank rank)
	{
		UILabel name = gameObj.transform.FindChild("UILabel-Player").GetComponent<UILabel>();
		UILabel reward = gameObj.transform.FindChild("UILabel-Reward").GetComponent<UILabel>();

		if (rank == null)
		{
			name.text = string.Empty;
			reward.text = string.Empty;
		}
		else
		{
			name.text = rank.name;
			reward.text = Utils.FormatMoney(rank.win);
		}
	}

}
