/*
 * Fills two sets of rank slots from ranking entries: a top list and a list of entries near the
 * player. Each slot is flagged when its account matches the given own ID. Clear resets every slot,
 * and the back action plays the "MenuToProfile" transition.
 */
using garvoVo.BaseLogic.BaseModel;
using System;

using System.Collections.Generic;
using System.Linq;

public class RankingManager : zfMonoBehaviourSingleton<RankingManager>
{
    public RankData[] Top10Ranks;
    public RankData[] CloseRanks;

    public void BackClicked()
    {
        zfTransitionQueueManager.Instance.Play("MenuToProfile");
    }

    public void Clear()
    {
        foreach (var rank in this.Top10Ranks)
        {
            rank.Clear();
        }

        foreach (var rank in this.CloseRanks)
        {
            rank.Clear();
        }
    }

    public void Init(List<RankingEntry> top10, List<RankingEntry> mySegment, Guid ownID)
    {
        for (int i = 0; i < this.Top10Ranks.Length; i++)
        {
            // Slots fill in order until either the slots or the entries run out. With 3 entries
            // and 10 slots, slots 3 to 9 keep their old content unless Clear ran before.
            if (top10.Count <= i)
            {
                break;
            }
            var entry = top10[i];
            this.Top10Ranks[i].Init(entry.Rank, entry.EloScore, entry.DisplayName, entry.AccountId, entry.AccountId == ownID);
        }

        // The nearby-ranks slots follow the same fill-and-stop rule.
        for (int i = 0; i < this.CloseRanks.Length; i++)
        {
            if (mySegment.Count <= i)
            {
                break;
            }
            var entry = mySegment[i];
            this.CloseRanks[i].Init(entry.Rank, entry.EloScore, entry.DisplayName, entry.AccountId, entry.AccountId == ownID);
        }
    }
}
