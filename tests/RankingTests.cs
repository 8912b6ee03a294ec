/*
 * Tests the ranking screen. Init fills the top and close row sets from two entry lists and marks
 * the rows of the given account. Clear empties every row, and BackClicked queues the profile
 * transition. Rows are compared as text through Show.
 */
using System;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using UnityEngine;
using Xunit;
using static RankingExample.Program;

namespace garvoVo.Tests
{
    public class RankingTests
    {
        /// <summary>
        /// A blank row therefore shows as three spaces followed by False.
        /// </summary>
        static string Show(RankData row) => string.Join(" ", row.RankText.text, row.EloScoreText.text, row.DisplayNameText.text, row.OwnMarker.activeSelf);

        static RankingManager NewScreen()
        {
            var manager = new GameObject().AddComponent<RankingManager>();
            manager.Top10Ranks = Rows(3);
            manager.CloseRanks = Rows(3);
            return manager;
        }

        [Fact]
        public void InitFillsTheRowsInListOrderMarksTheOwnRowAndLeavesTheRestAsTheyWere()
        {
            var manager = NewScreen();
            var own = Guid.NewGuid();
            var top = Enumerable.Range(1, 4).Select(r => new RankingEntry() { Rank = r, EloScore = 2000 - r, DisplayName = "P" + r, AccountId = r == 2 ? own : Guid.NewGuid() }).ToList();
            // Filled beforehand: with only two close entries given, the third close row must keep
            // these old values.
            manager.CloseRanks[2].Init(99, 1, "old", Guid.Empty, false);

            manager.Init(top, top.Skip(1).Take(2).ToList(), own);

            Assert.Equal(new[] { "1 1999 P1 False", "2 1998 P2 True", "3 1997 P3 False" }, manager.Top10Ranks.Select(Show));
            Assert.Equal(new[] { "2 1998 P2 True", "3 1997 P3 False", "99 1 old False" }, manager.CloseRanks.Select(Show));
        }

        [Fact]
        public void ClearEmptiesEveryRowAndBackPlaysTheProfileTransition()
        {
            var manager = NewScreen();
            var entry = new RankingEntry() { Rank = 1, EloScore = 1500, DisplayName = "Me", AccountId = Guid.NewGuid() };
            manager.Init(new[] { entry }.ToList(), new[] { entry }.ToList(), entry.AccountId);
            // Created before BackClicked so there is a transition queue to record MenuToProfile.
            new GameObject().AddComponent<zfTransitionQueueManager>();

            manager.Clear();
            manager.BackClicked();

            Assert.All(manager.Top10Ranks.Concat(manager.CloseRanks), row => Assert.Equal("   False", Show(row)));
            Assert.Equal(new[] { "MenuToProfile" }, zfTransitionQueueManager.Instance.Transitions);
        }
    }
}
