/*
 * Builds a ranking screen out of plain GameObjects, fills it with twelve made-up entries and
 * prints what its rows show. Rows wires each RankData row by hand, and the manager gets ten top
 * rows and three close rows. The transition manager is created so that its Instance can be read at
 * the end, and Main then prints whatever the transition queue holds after BackClicked.
 */
using System;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using UnityEngine;
using UnityEngine.UI;

namespace RankingExample
{
    /// <summary>
    /// Does the engine's part on the stand-in in stubs/UnityEngine: it builds the ranking screen,
    /// shows a ranking on it and leaves it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Each row puts three Text components on its own GameObject and gets a separate GameObject
        /// as OwnMarker, which RankData.Init switches on or off.
        /// </summary>
        public static RankData[] Rows(int count)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var row = new GameObject().AddComponent<RankData>();
                row.RankText = row.gameObject.AddComponent<Text>();
                row.EloScoreText = row.gameObject.AddComponent<Text>();
                row.DisplayNameText = row.gameObject.AddComponent<Text>();
                row.OwnMarker = new GameObject();
                return row;
            }).ToArray();
        }

        static void Print(string title, RankData[] rows)
        {
            Console.WriteLine(title);
            foreach (var row in rows)
            {
                // A row whose marker is active is tagged as the viewer's own.
                Console.WriteLine("  " + row.RankText.text.PadLeft(3) + "  " + row.EloScoreText.text.PadLeft(5) + "  " + row.DisplayNameText.text + (row.OwnMarker.activeSelf ? "  <- you" : ""));
            }
        }

        public static void Main()
        {
            new GameObject().AddComponent<zfTransitionQueueManager>();
            var manager = new GameObject().AddComponent<RankingManager>();
            manager.Top10Ranks = Rows(10);
            manager.CloseRanks = Rows(3);

            var viewer = Guid.NewGuid();
            var names = new[] { "Rose", "Ivy", "Basil", "Fern", "Sage", "Iris", "Holly", "Lily", "Daisy", "Poppy", "Clover", "Heather" };
            // Scores fall by 25 per place from 1800, so Rose at rank 1 has 1800 and Heather at
            // rank 12 has 1525. Index 10, Clover at rank 11 with 1550, gets the viewer's id.
            var ranking = names.Select((name, i) => new RankingEntry() { Rank = i + 1, EloScore = 1800 - 25 * i, DisplayName = name, AccountId = i == 10 ? viewer : Guid.NewGuid() }).ToList();

            manager.Clear();
            // The close ranks are entries 10 to 12 (Poppy, Clover and Heather), with the viewer in
            // the middle.
            manager.Init(ranking, ranking.Skip(9).Take(3).ToList(), viewer);
            Print("Top ten:", manager.Top10Ranks);
            Print("Around you:", manager.CloseRanks);

            manager.BackClicked();
            Console.WriteLine("Transition queue: " + string.Join(", ", zfTransitionQueueManager.Instance.Transitions));
        }
    }
}
