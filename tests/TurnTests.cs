/*
 * Tests how the rules engine runs a turn on games built by TestGame, driving it only through
 * ActionController. Each test either executes an action with CheckAndExecuteAction, or sets a
 * reply on RoundDescription and calls CompleteAction to resume a pending action. It then checks
 * the nursery, beds, player and game flags, and the recorded messages. On a bed, cell (x, y) maps
 * to bitboard bit x + 5y, so C(2,3) is bit 17 and the last cell (4,4) is bit 24.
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
    public class TurnTests
    {
        /// <summary>
        /// The gardener's row is nursery column 0; cells read -1 when empty.
        /// </summary>
        static int[] Row(Game game) => Enumerable.Range(0, 4).Select(y => game.Nursery.Pieces[0, y]).ToArray();

        [Fact]
        public void StartTurnRefillsTheGardenersRowFromThePathAndAsksThePlayerToPlay()
        {
            var game = New();
            game.Nursery.Pieces[0, 2] = 3;
            game.GardenPath.AddRange(new[] { 4, 5, 6, 7, 8 });
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);

            // Empty cells are filled in row order from the front of the path: cells 0, 1 and 3
            // take 4, 5 and 6, and the tile 3 at cell 2 stays put.
            Assert.Equal(new[] { 4, 5, 3, 6 }, Row(game));
            Assert.Equal(new[] { 7, 8 }, game.GardenPath);
            Assert.Equal(GamePhase.PlantingPhase, game.GamePhase);
            recorder.AssertLast("InteractionPlayerTurn", game.GetCurrentPlayer(), false);
        }

        /// <summary>
        /// One tile leaves three empty cells but the path holds only two, so the last stays -1. Two
        /// tiles leave the row untouched. A full row sets Rambled, closing the ramble for the turn.
        /// </summary>
        [Theory]
        [InlineData(1, new[] { 0, 9, 10, -1 }, false)]
        [InlineData(2, new[] { 0, 1, -1, -1 }, false)]
        [InlineData(4, new[] { 0, 1, 2, 3 }, true)]
        public void OnlyARowWithAtMostOneTileIsRefilledAndAFullRowOffersNoRamble(int tiles, int[] row, bool rambled)
        {
            var game = New();
            for (int y = 0; y < tiles; y++)
            {
                game.Nursery.Pieces[0, y] = y;
            }
            game.GardenPath.AddRange(new[] { 9, 10 });

            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, MessageRecorder.Create(out _), true);

            Assert.Equal(row, Row(game));
            Assert.Equal(rambled, game.Rambled);
            Assert.Equal(GamePhase.PlantingPhase, game.GamePhase);
        }

        [Fact]
        public void PlantingLaysTheTurnedAndFlippedTileOnTheBedAndEmptiesItsNurseryCell()
        {
            var game = Planting();
            var action = Place(0, 0, 1, 1, 1);
            action.Orientation = 1;
            action.Flipped = true;

            ActionController.CheckAndExecuteAction(action, game, MessageRecorder.Create(out _), true);

            var bed = game.AllFlowerbeds[1];
            // The L covers cells (1,1), (2,1) and (2,2) after the turn and flip, which are bits 6,
            // 7 and 12.
            Assert.Equal((1u << 6) | (1u << 7) | (1u << 12), bed.OccupiedBB.bb);
            Assert.Equal((1, 1), (bed.PlacedFlowerpotsCount, bed.PlacedPlantCoversCount));
            Assert.Equal(-1, game.Nursery.Pieces[0, 0]);
            Assert.True(game.Placed);
        }

        [Fact]
        public void PlantingThrowsOffTheBedOnATakenCellOutsideTheRowAndForASecondTile()
        {
            Action<Game, PlacePieceAction> place = (game, action) => ActionController.CheckAndExecuteAction(action, game, MessageRecorder.Create(out _), true);
            // Starting at (4,3), the piece runs off the bed's edge.
            Assert.ThrowsAny<Exception>(() => place(Planting(), Place(0, 0, 4, 3)));
            var taken = Planting();
            // Bit 6 is cell (1,1), which the L covers when started at (0,0).
            taken.AllFlowerbeds[0].OccupiedBB.bb = 1u << 6;
            Assert.ThrowsAny<Exception>(() => place(taken, Place(0, 0, 0, 0)));
            // Piece 5 is not the tile in nursery cell (0,0), which holds piece 0.
            Assert.ThrowsAny<Exception>(() => place(Planting(), Place(5, 0, 0, 0)));
            var twice = Planting();
            place(twice, Place(1, 1, 0, 0));
            // Placed is set by the first planting, so a second one in the same turn throws.
            Assert.ThrowsAny<Exception>(() => place(twice, Place(2, 2, 2, 2)));
        }

        [Fact]
        public void RambleSpendsACatAndRefillsTheRow()
        {
            var game = Planting();
            game.Nursery.Pieces[0, 2] = game.Nursery.Pieces[0, 3] = -1;
            game.GardenPath.AddRange(new[] { 9, 10, 11 });
            Current(game).Cats = 1;
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new RambleAction(), game, messageManager, true);

            // The two empty cells take 9 and 10 from the path, leaving 11 there.
            Assert.Equal(new[] { 0, 1, 9, 10 }, Row(game));
            Assert.Equal(0, Current(game).Cats);
            Assert.Contains(recorder.Calls, c => c.Name == "DisplaySpendCat");
            // With a cat in hand again, the second ramble still throws, because the first one set
            // Rambled.
            Current(game).Cats = 1;
            Assert.ThrowsAny<Exception>(() => ActionController.CheckAndExecuteAction(new RambleAction(), game, messageManager, true));
        }

        [Fact]
        public void RambleThrowsWithoutACatAndAPendingRambleIsAnsweredYesOrNo()
        {
            var game = Planting();
            var messageManager = MessageRecorder.Create(out var recorder);
            Assert.ThrowsAny<Exception>(() => ActionController.CheckAndExecuteAction(new RambleAction(), game, messageManager, true));

            game = Planting();
            game.Nursery.Pieces[0, 3] = -1;
            game.GardenPath.Add(9);
            Current(game).Cats = 1;
            // A pending ramble stands for the offer the player must accept or decline.
            game.RoundDescription.ActionToComplete = new RambleAction();
            game.RoundDescription.BooleanReply = false;
            ActionController.CompleteAction(game, messageManager, true);
            // Declining spends no cat and leaves the cell empty, and the engine asks the player to
            // play again.
            Assert.Equal((1, -1), (Current(game).Cats, game.Nursery.Pieces[0, 3]));
            Assert.Equal("InteractionPlayerTurn", recorder.Last.Name);

            game.RoundDescription.ActionToComplete = new RambleAction();
            game.RoundDescription.BooleanReply = true;
            // Accepting spends the cat and fills cell 3 with tile 9 from the path.
            ActionController.CompleteAction(game, messageManager, true);
            Assert.Equal((0, 9), (Current(game).Cats, game.Nursery.Pieces[0, 3]));
        }

        [Fact]
        public void APlacedFlowerpotMarksTheChosenCellAndTakesTheTurnsPlacement()
        {
            var game = Planting();
            var messageManager = MessageRecorder.Create(out var recorder);

            ActionController.CheckAndExecuteAction(new PlaceFlowerpotAction(), game, messageManager, true);
            // The pot waits for a bed index and a coordinate before it is placed.
            Assert.Equal(("InteractionPlaceFlowerpot", ReplyType.Coordinate), (recorder.Last.Name, game.RoundDescription.ReplyType));
            game.RoundDescription.FlowerbedIndexReply = 1;
            game.RoundDescription.CoordinateReply = C(2, 3);
            ActionController.CompleteAction(game, messageManager, true);

            var bed = game.AllFlowerbeds[1];
            Assert.Equal(1u << 17, bed.OccupiedBB.bb);
            Assert.Equal(1u << 17, bed.PlacedFlowerpotsBB.bb);
            Assert.Equal(1, bed.PlacedFlowerpotsCount);
            // A normal pot counts as the turn's placement and also closes the ramble.
            Assert.True(game.Placed && game.Rambled);
        }

        /// <summary>
        /// Executes the action, then answers its pending request with bed 0 and the cell (x, y).
        /// </summary>
        static void Answer(Game game, ICXGMessageManager messageManager, CXGActionBase action, int x, int y)
        {
            ActionController.CheckAndExecuteAction(action, game, messageManager, true);
            game.RoundDescription.FlowerbedIndexReply = 0;
            game.RoundDescription.CoordinateReply = C(x, y);
            ActionController.CompleteAction(game, messageManager, true);
        }

        [Fact]
        public void PotsAndCatsNeedAFreeCellACatNeedsOneHeldABonusPotTakesNoPlacementAndABedWithoutSlotSpendsTheCat()
        {
            var messageManager = MessageRecorder.Create(out var recorder);
            var game = Planting();
            Answer(game, messageManager, new PlaceFlowerpotAction() { bonusPot = true }, 0, 0);
            // A bonus pot leaves both flags clear, so the player may still plant or ramble.
            Assert.False(game.Placed || game.Rambled);
            // Cell (0,0) now holds the bonus pot. The cat throws at a free cell because the player
            // holds no cats.
            Assert.ThrowsAny<Exception>(() => Answer(game, messageManager, new PlaceFlowerpotAction(), 0, 0));
            Assert.ThrowsAny<Exception>(() => Answer(game, messageManager, new PlaceCatAction(), 1, 0));

            Current(game).Cats = 2;
            Answer(game, messageManager, new PlaceCatAction(), 1, 0);
            // The cat lands at bit 1, beside the pot at bit 0, so the bed is occupied at 3 and one
            // of two cats is left.
            Assert.Equal((1, 3u, 2u), (Current(game).Cats, game.AllFlowerbeds[0].OccupiedBB.bb, game.AllFlowerbeds[0].PlacedCatsBB.bb));
            Assert.True(game.Rambled);
            Assert.ThrowsAny<Exception>(() => Answer(game, messageManager, new PlaceCatAction(), 1, 0));

            // With no valid bed, the cat is spent without asking where to put it: the count drops
            // to 0 and no message is sent.
            Current(game).FlowerbedsIds = new[] { -1, -1 };
            int calls = recorder.Calls.Count;
            ActionController.CheckAndExecuteAction(new PlaceCatAction(), game, messageManager, true);
            Assert.Equal((0, calls), (Current(game).Cats, recorder.Calls.Count));
        }

        [Fact]
        public void ABedFilledByAPotIsScoredBeforeAnythingElseQueued()
        {
            var game = Planting();
            // Every cell but (4,4) is taken, so the pot there fills the bed.
            AlmostFull(game, 0);
            game.RoundDescription.EnqueuedActions.Add(new PlaceCatAction());

            Answer(game, MessageRecorder.Create(out _), new PlaceFlowerpotAction(), 4, 4);

            // The cat queued before the pot is not the next pending action; the engine resumes
            // with refilling the garden path.
            Assert.IsType<RefillGardenPathAction>(game.RoundDescription.ActionToComplete);
        }
    }
}
