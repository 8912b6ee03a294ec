/*
 * Tests what a ContinueAction marked as a player action does. It passes the turn on, settles each
 * player's time, and moves the gardener round nursery positions 0 to 19. Reaching GardnerTurnPos
 * counts a lap, and the sixth lap discards weak beds or ends the game. The EndTurn helper is the
 * single way these tests end a turn.
 */
using System;
using System.Linq;
using garvoVo.Logic.CXG.Controller;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Actions;
using Xunit;
using static garvoVo.Tests.TestGame;

namespace garvoVo.Tests
{
    public class GardenerTests
    {
        static void EndTurn(Game game, ICXGMessageManager messageManager)
        {
            ActionController.CheckAndExecuteAction(new ContinueAction() { playerAction = true }, game, messageManager, true);
        }

        [Fact]
        public void EndingTheTurnPassesItOnSettlesTheTimeAndMovesTheGardener()
        {
            var game = Planting();
            var first = Current(game);
            var next = game.Players.Values.Last();
            // The first player has 60 seconds left, so the quota it keeps is about what remained;
            // the next player's due time becomes now plus its 30-second quota.
            first.DueTime = DateTime.UtcNow.AddSeconds(60);
            next.TimeQuota = TimeSpan.FromSeconds(30);
            var messageManager = MessageRecorder.Create(out var recorder);

            EndTurn(game, messageManager);

            Assert.Equal(next.Id, game.GetCurrentPlayer());
            Assert.Equal(1, game.Nursery.GardnerPos);
            Assert.InRange(first.TimeQuota.TotalSeconds, 50, 60);
            Assert.InRange((next.DueTime - DateTime.UtcNow).TotalSeconds, 20, 30);
            recorder.AssertLast("InteractionPlayerTurn", next.Id, false);

            // A due time already past leaves a quota of zero, never a negative one.
            next.DueTime = DateTime.UtcNow.AddSeconds(-5);
            EndTurn(game, messageManager);
            Assert.Equal(TimeSpan.Zero, next.TimeQuota);
        }

        /// <summary>
        /// With 2 players the corner positions are skipped, so 3 goes to 5 and 18 wraps to 0; with
        /// 4 players 3 goes to 4 and 19 wraps to 0.
        /// </summary>
        [Theory]
        [InlineData(2, 3, 5)]
        [InlineData(2, 18, 0)]
        [InlineData(4, 3, 4)]
        [InlineData(4, 19, 0)]
        public void TheGardenerSkipsTheCornersWithFewerThanFourPlayersAndWraps(int players, int from, int to)
        {
            var game = Planting(players);
            game.Nursery.GardnerPos = from;
            // The turn position is set away from the moves tested, so no lap is counted.
            game.Nursery.GardnerTurnPos = 10;

            EndTurn(game, MessageRecorder.Create(out _));

            Assert.Equal(to, game.Nursery.GardnerPos);
        }

        /// <summary>
        /// From 3, with 4 skipped for two players, the gardener passes turn position 5 and the
        /// counter goes up by one per lap.
        /// </summary>
        [Fact]
        public void ALapRaisesTheCounterAndAtSixDiscardsBedsWithTwoTilesOrFewer()
        {
            var game = Planting();
            game.Nursery.GardnerTurnPos = 5;
            game.Nursery.GardnerPos = 3;
            game.Nursery.GardnerCounter = 4;
            var messageManager = MessageRecorder.Create(out var recorder);
            EndTurn(game, messageManager);
            Assert.Equal(5, game.Nursery.GardnerCounter);

            // Beds 0 and 3 hold one tile more than almost full; bed 1 is only almost full and bed
            // 2 is untouched. The sixth lap therefore discards beds 1 and 2, shows each discard,
            // and the game goes on.
            AlmostFull(game, 0).PieceTuples.Add(new PieceCoordinateTuple() { PieceId = 12 });
            AlmostFull(game, 1);
            AlmostFull(game, 3).PieceTuples.Add(new PieceCoordinateTuple() { PieceId = 13 });
            game.Nursery.GardnerPos = 3;
            EndTurn(game, messageManager);

            Assert.Equal(6, game.Nursery.GardnerCounter);
            Assert.Equal(new[] { 0, -1, -1, 3 }, game.Players.Values.SelectMany(p => p.FlowerbedsIds));
            Assert.Equal(2, recorder.Calls.Count(c => c.Name == "DisplayDiscardFlowerBed"));
            Assert.False(game.MetaGameInfos.GameEnded);
        }

        /// <summary>
        /// At counter 6 a further lap ends the game. At counter 5 the lap reaches 6 and discards
        /// every bed, since none has extra tiles, so nobody holds a bed and the game ends too.
        /// </summary>
        [Fact]
        public void ALapAtSixOrNobodyHoldingABedEndsTheGame()
        {
            foreach (int counter in new[] { 6, 5 })
            {
                var game = Planting();
                game.Nursery.GardnerTurnPos = 5;
                game.Nursery.GardnerPos = 3;
                game.Nursery.GardnerCounter = counter;
                var messageManager = MessageRecorder.Create(out var recorder);

                EndTurn(game, messageManager);

                Assert.Equal(GamePhase.ScoringPhase, game.GamePhase);
                Assert.True(game.MetaGameInfos.GameEnded);
                recorder.AssertLast("DisplayEndGame");
            }
        }
    }
}
