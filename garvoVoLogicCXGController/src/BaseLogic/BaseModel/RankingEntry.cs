/*
 * One account's place in a ranking, together with its score, its name and its id.
 */
using System;

namespace garvoVo.BaseLogic.BaseModel
{
    public class RankingEntry
    {
        public int Rank;
        public int EloScore;
        public string DisplayName;
        public Guid AccountId;
    }
}
