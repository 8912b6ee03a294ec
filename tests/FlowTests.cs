/*
 * Tests how ActionController runs actions from start to end. CheckAndExecuteAction starts an
 * action, and when the action needs a reply it stays pending in RoundDescription until the test
 * sets the reply and calls CompleteAction; queued actions then run in turn. MessageRecorder
 * captures the messages sent, so each step can check the last interaction asked of a player. The
 * undo tests run a flow on a game copy with an AIMessageManager, then call the matching Undo
 * method on each PlayedActionList entry from last to first, and compare a State snapshot with the
 * one taken before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.CXG.AI;
using garvoVo.Logic.CXG.Controller;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Actions;
using garvoVo.Logic.CXG.Model.Preconditions;
using Xunit;
using static garvoVo.Tests.TestGame;

namespace garvoVo.Tests
{
    public class FlowTests
    {
        /// <summary>
        /// An OptionalAction first asks its yes-or-no question; on a true BooleanReply,
        /// CompleteAction starts the wrapped action, so that action's own request becomes the last
        /// message.
        /// </summary>
        [Fact]
        public void AnOptionalActionRunsItsActionOnYesAndDropsItOnNo()
        {
            var game = Planting();
            var id = game.GetCurrentPlayer();
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new OptionalAction() { Action = new PlaceFlowerpotAction() }, game, messageManager, true);
            recorder.AssertLast("InteractionOptional", id);
            game.RoundDescription.BooleanReply = true;
            ActionController.CompleteAction(game, messageManager, true);
            recorder.AssertLast("InteractionPlaceFlowerpot", id);

            // Second round, answered No.
            ActionController.CheckAndExecuteAction(new OptionalAction() { Action = new PlaceFlowerpotAction() }, game, messageManager, true);
            game.RoundDescription.BooleanReply = false;
            ActionController.CompleteAction(game, messageManager, true);
            // The last message is still the question, so the wrapped action asked for nothing, and
            // no action is left pending.
            recorder.AssertLast("InteractionOptional", id);
            Assert.Null(game.RoundDescription.ActionToComplete);
        }

        /// <summary>
        /// A PlaceCatAction gated by HasCat is skipped while the player has no cat, and the queue
        /// goes on; once the player holds a cat, the action sends its own request.
        /// </summary>
        [Fact]
        public void AnActionWhosePreconditionFailsIsSkippedAndTheQueueGoesOn()
        {
            var game = Planting();
            var id = game.GetCurrentPlayer();
            var messageManager = MessageRecorder.Create(out var recorder);
            // Builds a cat action with exactly one precondition, so the cases below differ only in
            // the precondition passed.
            Func<PreconditionBase, PlaceCatAction> cat = pc => new PlaceCatAction() { Preconditions = new List<PreconditionBase> { pc } };

            // Queued first, so a skipped cat action shows up as the queue moving on to this
            // flowerpot request.
            game.RoundDescription.EnqueuedActions.Add(new PlaceFlowerpotAction());
            ActionController.CheckAndExecuteAction(cat(new HasCatPrecondition()), game, messageManager, true);
            recorder.AssertLast("InteractionPlaceFlowerpot", id);

            Current(game).Cats = 1;
            ActionController.CheckAndExecuteAction(cat(new HasCatPrecondition()), game, messageManager, true);
            recorder.AssertLast("InteractionPlaceCat", id);
            // A precondition kind that EvaluatePrecondition has no case for makes the check throw
            // instead of skipping the action.
            Assert.ThrowsAny<Exception>(() => ActionController.CheckAndExecuteAction(cat(new HasCatPrecondition() { Type = (PreconditionType)99 }), game, messageManager, true));
        }

        /// <summary>
        /// Lets the AI's game copy go on after it stopped where a decision was due.
        /// </summary>
        static void Go(Game game, Action act)
        {
            // The previous step left the flag set where a decision was due, so it is cleared
            // before each further step.
            game.StopContinuing = false;
            act();
        }

        /// <summary>
        /// Starting a turn and placing a tile on a copy records StartTurnPhase, RefillPhase,
        /// RefillNursery, PlacePiece and Continue, in that order; undoing them from last to first
        /// must restore the starting state.
        /// </summary>
        [Fact]
        public void UndoingAStartedTurnAndAPlantedTileInReverseReturnsTheGame()
        {
            var game = New();
            // Copy is set before the snapshot, so the game goes on by itself with the
            // AIMessageManager and records each action it plays.
            game.Copy = true;
            game.GardenPath.AddRange(new[] { 0, 1, 2, 3, 4 });
            var messageManager = new AIMessageManager(game);
            var before = State(game);

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);
            // A non-zero orientation, so the undone placement is checked with a turned piece and
            // not only with the default.
            var place = Place(0, 0, 2, 2);
            place.Orientation = 3;
            Go(game, () => ActionController.CheckAndExecuteAction(place, game, messageManager, true));
            var played = game.PlayedActionList;
            Assert.IsType<ContinueAction>(played[4]);

            // Each undo takes the action at its recorded index, in the reverse of the order of
            // play.
            ActionController.UndoContinueAction(game, messageManager, (ContinueAction)played[4]);
            ActionController.UndoPlacePieceAction(game, messageManager, (PlacePieceAction)played[3]);
            ActionController.UndoRefillNurseryAction(game, messageManager, (RefillNurseryAction)played[2]);
            ActionController.UndoRefillPhaseAction(game, messageManager, (RefillPhaseAction)played[1]);
            ActionController.UndoStartTurnPhaseAction(game, messageManager, (StartTurnPhaseAction)played[0]);

            Assert.Equal(before, State(game));
        }

        /// <summary>
        /// Filling the last cells of an almost full bed plays PlacePiece, ScoreFlowerbed,
        /// RefillGardenPath and two AdvanceScoringCube actions before the Continue; undoing those
        /// five in reverse must bring back the snapshot.
        /// </summary>
        [Fact]
        public void UndoingAScoredBedInReverseReturnsTheGame()
        {
            var game = Planting();
            game.Copy = true;
            AlmostFull(game, 0);
            var messageManager = new AIMessageManager(game);
            var before = State(game);

            ActionController.CheckAndExecuteAction(Place(1, 1, 4, 4), game, messageManager, true);
            // The order in which the scored bed's tiles go back onto the garden path.
            game.RoundDescription.IntegerArrayReply = new[] { 11, 10, 1 };
            Go(game, () => ActionController.CompleteAction(game, messageManager, true));
            // Each Reply picks the cube index for one of the two cube advances, here cube 0 both
            // times.
            Go(game, () => Reply(game, messageManager, 0));
            Go(game, () => Reply(game, messageManager, 0));
            var played = game.PlayedActionList;
            Assert.IsType<ContinueAction>(played[5]);

            ActionController.UndoAdvanceScoringCubeAction(game, messageManager, (AdvanceScoringCubeAction)played[4], false);
            ActionController.UndoAdvanceScoringCubeAction(game, messageManager, (AdvanceScoringCubeAction)played[3], false);
            ActionController.UndoRefillGardenPathAction(game, messageManager, (RefillGardenPathAction)played[2], false);
            ActionController.UndoScoreFlowerbedAction(game, messageManager, (ScoreFlowerbedAction)played[1]);
            ActionController.UndoPlacePieceAction(game, messageManager, (PlacePieceAction)played[0]);

            Assert.Equal(before, State(game));
        }

        /// <summary>
        /// Ending the turn at lap counter 5 with the gardener about to pass its turn position plays
        /// Continue, GardenerPhase, StartTurnPhase, RetractScoringCube and then RefillPhase;
        /// undoing them in reverse must restore the game.
        /// </summary>
        [Fact]
        public void UndoingATurnEndIntoTheLastLapsRetreatInReverseReturnsTheGame()
        {
            var game = Planting();
            game.Copy = true;
            game.Placed = true;
            game.Nursery.GardnerTurnPos = 5;
            game.Nursery.GardnerPos = 3;
            game.Nursery.GardnerCounter = 5;
            // Bed 3 gets one more tile than an almost full bed, so it is not discarded on the
            // sixth lap and its owner still holds a bed.
            AlmostFull(game, 3).PieceTuples.Add(new PieceCoordinateTuple() { PieceId = 12 });
            // A flowerpot cube at 4 makes flowerpots an allowed retreat track for the last player,
            // so that player's turn opens with a retreat, which Reply answers with cube 0.
            game.Players.Values.Last().FlowerpotsScorers[0] = 4;
            var messageManager = new AIMessageManager(game);
            var before = State(game);

            ActionController.CheckAndExecuteAction(new ContinueAction() { playerAction = true }, game, messageManager, true);
            Go(game, () => Reply(game, messageManager, 0));
            var played = game.PlayedActionList;
            Assert.IsType<RefillPhaseAction>(played[4]);

            ActionController.UndoRefillPhaseAction(game, messageManager, (RefillPhaseAction)played[4]);
            ActionController.UndoRetractScoringCubeAction(game, messageManager, (RetractScoringCubeAction)played[3], false);
            ActionController.UndoStartTurnPhaseAction(game, messageManager, (StartTurnPhaseAction)played[2]);
            ActionController.UndoGardenerPhaseAction(game, messageManager, (GardenerPhaseAction)played[1]);
            ActionController.UndoContinueAction(game, messageManager, (ContinueAction)played[0]);

            Assert.Equal(before, State(game));
        }

        /// <summary>
        /// Each undo is checked against the snapshot on its own: a bonus pot placed on a chosen
        /// cell, an accepted optional beehive, and a cube advance that queued more actions.
        /// </summary>
        [Fact]
        public void UndoingABonusPotAnAcceptedOptionOrAnAdvanceThatQueuedAPotAndACatPutsBackOnlyWhatItChanged()
        {
            var game = Planting();
            game.Placed = true;
            // Queued before the snapshot, so this cat action is part of the state each undo must
            // leave as it was.
            game.RoundDescription.EnqueuedActions.Add(new PlaceCatAction());
            var messageManager = MessageRecorder.Create(out _);
            var before = State(game);

            var pot = new PlaceFlowerpotAction() { bonusPot = true };
            ActionController.CheckAndExecuteAction(pot, game, messageManager, false);
            // The cell chosen for the bonus pot.
            game.RoundDescription.CoordinateReply = C(1, 1);
            ActionController.CompleteAction(game, messageManager, false);
            ActionController.UndoPlaceFlowerpotAction(game, messageManager, pot);
            Assert.Equal(before, State(game));

            var optional = new OptionalAction() { Action = new AwardBeehiveAction() };
            ActionController.CheckAndExecuteAction(optional, game, messageManager, false);
            game.RoundDescription.BooleanReply = true;
            ActionController.CompleteAction(game, messageManager, false);
            ActionController.UndoOptionalAction(game, messageManager, optional);
            Assert.Equal(before, State(game));

            // With two cats held and the other two plant-cover cubes at 1, advancing plant-cover
            // cube 0 from 0 by 4 earns a third cat and takes all three cubes off zero. This queues
            // a cat placement and a bonus pot, which the undo must remove.
            Current(game).Cats = 2;
            Current(game).PlantCoversScorers[1] = Current(game).PlantCoversScorers[2] = 1;
            before = State(game);
            var advance = new AdvanceScoringCubeAction() { Amount = 4 };
            ActionController.CheckAndExecuteAction(advance, game, messageManager, false);
            game.RoundDescription.IntegerReply = 0;
            ActionController.CompleteAction(game, messageManager, false);
            ActionController.UndoAdvanceScoringCubeAction(game, messageManager, advance, false);
            Assert.Equal(before, State(game));
        }

        /// <summary>
        /// After a placement, an AI player is asked to end its turn; so is any player while
        /// AlwaysAIBridge.AlwaysAI is set.
        /// </summary>
        [Fact]
        public void AnAIPlayerIsAskedToEndItsTurnOnceItPlacedAndEveryPlayerIsWithAlwaysAI()
        {
            var game = Planting();
            Current(game).IsAI = true;
            var messageManager = MessageRecorder.Create(out var recorder);
            ActionController.CheckAndExecuteAction(Place(1, 1, 0, 0), game, messageManager, true);
            recorder.AssertLast("InteractionPlayerEndTurn", game.GetCurrentPlayer());

            game = Planting();
            // AlwaysAI is static, so it is reset in finally to keep it from leaking into other
            // tests even when the call throws.
            AlwaysAIBridge.AlwaysAI = true;
            try
            {
                ActionController.CheckAndExecuteAction(Place(1, 1, 0, 0), game, messageManager, true);
            }
            finally
            {
                AlwaysAIBridge.AlwaysAI = false;
            }
            recorder.AssertLast("InteractionPlayerEndTurn", game.GetCurrentPlayer());
        }

        /// <summary>
        /// On a copy, a placement runs on without replies until a decision is due; the game is then
        /// left mid-planting with a ContinueAction as its last played action.
        /// </summary>
        [Fact]
        public void AGameCopyGoesOnByItselfAndStopsWhereADecisionIsDue()
        {
            var game = Planting();
            game.Copy = true;

            ActionController.CheckAndExecuteAction(Place(1, 1, 0, 0), game, new AIMessageManager(game), true);

            Assert.True(game.StopContinuing);
            Assert.IsType<ContinueAction>(game.PlayedActionList[game.PlayedActionList.Count - 1]);
            Assert.Equal(GamePhase.PlantingPhase, game.GamePhase);
        }
    }
}
