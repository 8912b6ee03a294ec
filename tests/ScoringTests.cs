/*
 * Tests scoring. Filling a bed returns its tiles to the garden path and advances cubes. Each
 * track's cubes stop at the top and earn cats, beehives or a bonus pot. From the last lap on, each
 * turn starts with a cube retreat. Advance starts an AdvanceScoringCubeAction and answers its
 * request with a cube index through Reply.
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
    public class ScoringTests
    {
        static void Advance(Game game, ICXGMessageManager messageManager, bool flowerpot, int amount, int index)
        {
            // Flowerpot picks the track; the index passed to Reply picks which of its three cubes
            // moves.
            ActionController.CheckAndExecuteAction(new AdvanceScoringCubeAction() { Flowerpot = flowerpot, Amount = amount }, game, messageManager, true);
            Reply(game, messageManager, index);
        }

        /// <summary>
        /// Filling bed 0 asks for the return order of its tiles 10, 11 and 1. The path then holds
        /// them in the replied order, and bed 0 swaps with central bed 4, coming back empty and
        /// dark side up. Two advances follow: flowerpots by 4, then plant covers by 2.
        /// </summary>
        [Fact]
        public void AFilledBedGoesBackToThePathInTheGivenOrderIsSwappedWithTheMiddleAndScoresOnTheChosenTracks()
        {
            var game = Planting();
            var player = Current(game);
            AlmostFull(game, 0);
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(Place(1, 1, 4, 4), game, messageManager, true);
            recorder.AssertLast("InteractionRefillGardenPath", player.Id, new[] { 10, 11, 1 }, 0);
            game.RoundDescription.IntegerArrayReply = new[] { 1, 11, 10 };
            ActionController.CompleteAction(game, messageManager, true);

            Assert.Equal(new[] { 1, 11, 10 }, game.GardenPath);
            Assert.Equal((4, 0), (player.FlowerbedsIds[0], game.CentralFlowerBed));
            var bed = game.AllFlowerbeds[0];
            Assert.Equal((0u, true, 0), (bed.OccupiedBB.bb, bed.Darkside, bed.PieceTuples.Count));
            recorder.AssertLast("InteractionAdvanceScoringCube", player.Id, true, 4);
            // Cube 2 on the flowerpot track, then cube 1 on the plant-cover track.
            Reply(game, messageManager, 2);
            recorder.AssertLast("InteractionAdvanceScoringCube", player.Id, false, 2);
            Reply(game, messageManager, 1);
            Assert.Equal(new[] { 0, 0, 4 }, player.FlowerpotsScorers);
            Assert.Equal(new[] { 0, 2, 0 }, player.PlantCoversScorers);
        }

        [Fact]
        public void ChoosingABedToScoreAsksWhichAndFromTheLastLapOnDiscardsIt()
        {
            var game = Planting();
            game.Nursery.GardnerCounter = 6;
            // Setting the low 25 bits of the occupancy mask makes bed 1 count as full.
            AlmostFull(game, 1).OccupiedBB.bb = (1u << 25) - 1;
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new ChoseFlowerbedToScoreAction(), game, messageManager, true);
            recorder.AssertLast("InteractionChooseFlowerbedToScore", Current(game).Id);
            // A player has only bed slots 0 and 1, so index 2 throws and the choice is started
            // again.
            Assert.ThrowsAny<Exception>(() => Reply(game, messageManager, 2));
            ActionController.CheckAndExecuteAction(new ChoseFlowerbedToScoreAction(), game, messageManager, true);
            Reply(game, messageManager, 1);
            game.RoundDescription.IntegerArrayReply = new[] { 10, 11 };
            ActionController.CompleteAction(game, messageManager, true);

            // At counter 6 the scored bed is discarded instead of swapped, so its slot becomes -1
            // and the central bed stays 4.
            Assert.Equal(new[] { 0, -1 }, Current(game).FlowerbedsIds);
            Assert.Equal(4, game.CentralFlowerBed);
        }

        /// <summary>
        /// Flowerpots top out at 16 and plant covers at 8, so 14 by 5 stops at 16 with a step of 2,
        /// and 7 by 3 stops at 8 with a step of 1. A cat comes only for the cases marked true:
        /// flowerpots 5 by 3 earns one while 7 by 2 does not, and plant covers 2 by 2 earns one
        /// while 4 by 1 does not.
        /// </summary>
        [Theory]
        [InlineData(true, 14, 5, 16, 2, false)]
        [InlineData(true, 5, 3, 8, 3, true)]
        [InlineData(true, 7, 2, 9, 2, false)]
        [InlineData(false, 7, 3, 8, 1, false)]
        [InlineData(false, 2, 2, 4, 2, true)]
        [InlineData(false, 4, 1, 5, 1, false)]
        public void AnAdvanceIsCappedAtTheTopAndEarnsACatOnlyForCrossingTheThreshold(bool flowerpot, int from, int amount, int to, int step, bool cat)
        {
            var game = Planting();
            var player = Current(game);
            var scorers = flowerpot ? player.FlowerpotsScorers : player.PlantCoversScorers;
            scorers[2] = from;
            var messageManager = MessageRecorder.Create(out var recorder);

            Advance(game, messageManager, flowerpot, amount, 2);

            Assert.Equal(to, scorers[2]);
            Assert.Contains(recorder.Calls, c => c.Name == "DisplayAdvanceScoringCube" && (int)c.Args[3] == step);
            Assert.Equal(cat ? 1 : 0, player.Cats);
        }

        /// <summary>
        /// Cube indexes 3 and -1 are off the three tracks, and a cube already at 16 or 8 cannot
        /// advance; each of these throws.
        /// </summary>
        [Fact]
        public void AnAdvanceThrowsForAnIndexOffTheTracksAndForACubeAtTheTop()
        {
            var game = Planting();
            var messageManager = MessageRecorder.Create(out _);
            Assert.ThrowsAny<Exception>(() => Advance(game, messageManager, true, 1, 3));
            Assert.ThrowsAny<Exception>(() => Advance(game, messageManager, false, 1, -1));
            Current(game).FlowerpotsScorers[1] = 16;
            Assert.ThrowsAny<Exception>(() => Advance(game, messageManager, true, 1, 1));
            Current(game).PlantCoversScorers[1] = 8;
            Assert.ThrowsAny<Exception>(() => Advance(game, messageManager, false, 1, 1));
        }

        /// <summary>
        /// Three players each take plant-cover cube 0 from 7 to the top, 8, one after another; the
        /// first arrival gets 2 beehives, the second 1, the third none.
        /// </summary>
        [Fact]
        public void TheFirstTwoCubesAtTheTopEarnBeehivesWorthTwoThenOne()
        {
            var game = Planting(3);
            var messageManager = MessageRecorder.Create(out _);
            foreach (var player in game.Players.Values)
            {
                // Makes each player the current one, since the advance acts on the player whose
                // turn it is.
                game.SetCurrentPlayer(player.Id);
                player.PlantCoversScorers[0] = 7;
                Advance(game, messageManager, false, 1, 0);
            }
            Assert.Equal(new[] { 2, 1, 0 }, game.Players.Values.Select(p => p.Beehives));
        }

        /// <summary>
        /// A player holding two cats who earns a third with a seven-step flowerpot advance from 0
        /// must place it at once. Separately, taking the last plant-cover cube off zero leaves a
        /// bonus flowerpot pending.
        /// </summary>
        [Fact]
        public void AThirdCatMustBePlacedAndAllThreeCubesOffZeroEarnABonusPot()
        {
            var game = Planting();
            var messageManager = MessageRecorder.Create(out _);
            Current(game).Cats = 2;
            Advance(game, messageManager, true, 7, 0);
            Assert.IsType<PlaceCatAction>(game.RoundDescription.ActionToComplete);

            game = Planting();
            Current(game).PlantCoversScorers[1] = Current(game).PlantCoversScorers[2] = 1;
            Advance(game, messageManager, false, 1, 0);
            Assert.True(((PlaceFlowerpotAction)game.RoundDescription.ActionToComplete).bonusPot);
        }

        /// <summary>
        /// At counter 6 with a flowerpot cube at 16, only the flowerpot track allows a retreat, so
        /// the turn asks directly for a flowerpot cube; cube 1 drops to 15 and planting begins.
        /// </summary>
        [Fact]
        public void OnTheLastLapATurnStartsWithRetreatingACubeOnTheOnlyAllowedTrack()
        {
            var game = New();
            game.Nursery.GardnerCounter = 6;
            var player = Current(game);
            player.FlowerpotsScorers[1] = 16;
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);
            recorder.AssertLast("InteractionRetractScoringCube", player.Id, true, 2);
            Reply(game, messageManager, 1);

            Assert.Equal(15, player.FlowerpotsScorers[1]);
            Assert.Equal(GamePhase.PlantingPhase, game.GamePhase);
        }

        /// <summary>
        /// A flowerpot cube at 9 and a plant cover at 3 allow both tracks, so the track is asked
        /// first. False picks plant covers; cube 0, at 0, throws, and cube 2 goes from 3 to 2.
        /// </summary>
        [Fact]
        public void WithBothTracksAllowedTheTrackIsAskedFirstAndACubeTooLowThrows()
        {
            var game = New();
            game.Nursery.GardnerCounter = 6;
            var player = Current(game);
            player.FlowerpotsScorers[0] = 9;
            player.PlantCoversScorers[2] = 3;
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);
            recorder.AssertLast("InteractionPlayerTurn", player.Id, true);
            game.RoundDescription.BooleanReply = false;
            ActionController.CompleteAction(game, messageManager, true);
            recorder.AssertLast("InteractionRetractScoringCube", player.Id, false, 1);
            Assert.ThrowsAny<Exception>(() => Reply(game, messageManager, 0));
            Reply(game, messageManager, 2);

            Assert.Equal(2, player.PlantCoversScorers[2]);
        }

        /// <summary>
        /// The current player has no beds, so the turn passes at once and the gardener moves to 1.
        /// The next player has no track to retreat on, so its turn begins without a retreat.
        /// </summary>
        [Fact]
        public void OnTheLastLapAPlayerWithoutBedPassesOnAndNoAllowedTrackSkipsTheRetreat()
        {
            var game = New();
            game.Nursery.GardnerCounter = 6;
            game.Nursery.GardnerTurnPos = 10;
            Current(game).FlowerbedsIds = new[] { -1, -1 };
            var next = game.Players.Keys.Last();
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);

            Assert.Equal(1, game.Nursery.GardnerPos);
            Assert.Equal(GamePhase.PlantingPhase, game.GamePhase);
            recorder.AssertLast("InteractionPlayerTurn", next, false);
        }
    }
}
