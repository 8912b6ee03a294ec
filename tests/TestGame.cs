using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Controller;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Actions;
using Xunit;

// AlwaysAIBridge.AlwaysAI is static: tests that set it must not run beside the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garvoVo.Tests
{
    /// <summary>
    /// A message manager that records each message the rules engine sends.
    /// </summary>
    public class MessageRecorder : DispatchProxy
    {
        public List<(string Name, object[] Args)> Calls = new List<(string, object[])>();

        public (string Name, object[] Args) Last => Calls.Last();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add((targetMethod.Name, args));
            return null;
        }

        public void AssertLast(string name, params object[] args)
        {
            Assert.Equal(name, Last.Name);
            Assert.Equal(args, Last.Args);
        }

        public static ICXGMessageManager Create(out MessageRecorder recorder)
        {
            var messageManager = Create<ICXGMessageManager, MessageRecorder>();
            recorder = (MessageRecorder)(object)messageManager;
            return messageManager;
        }
    }

    /// <summary>
    /// The caller's part: games set up for the tests.
    /// </summary>
    static class TestGame
    {
        public static Coordinate C(int x, int y) => new Coordinate() { X = x, Y = y };

        /// <summary>
        /// Players with the beds 2p and 2p+1, the bed in the middle last; piece 0 an L of three
        /// cells with a pot and a cover, pieces 1 to 19 one cell with a pot; an empty nursery,
        /// the gardener at 0 and the first player to start a turn.
        /// </summary>
        public static Game New(int players = 2)
        {
            var game = new Game();
            for (int p = 0; p < players; p++)
            {
                var player = new Player() { Id = Guid.NewGuid(), FlowerbedsIds = new[] { 2 * p, 2 * p + 1 } };
                game.Players.Add(player.Id, player);
            }
            for (int id = 0; id <= 2 * players; id++)
            {
                game.AllFlowerbeds.Add(new Flowerbed() { Id = id });
            }
            game.CentralFlowerBed = 2 * players;
            game.AllPieces.Add(new Piece() { ID = 0, Flowerpots = 1, PlantCovers = 1, Coordinates = { C(0, 0), C(0, 1), C(1, 1) } });
            for (int id = 1; id < 20; id++)
            {
                game.AllPieces.Add(new Piece() { ID = id, Flowerpots = 1, Coordinates = { C(0, 0) } });
            }
            for (int i = 0; i < 16; i++)
            {
                game.Nursery.Pieces[i % 4, i / 4] = -1;
            }
            game.SetCurrentPlayer(game.Players.Keys.First());
            return game;
        }

        /// <summary>
        /// A game in the planting phase with pieces 0 to 3 in the gardener's row.
        /// </summary>
        public static Game Planting(int players = 2)
        {
            var game = New(players);
            for (int y = 0; y < 4; y++)
            {
                game.Nursery.Pieces[0, y] = y;
            }
            game.GamePhase = GamePhase.PlantingPhase;
            return game;
        }

        public static Player Current(Game game) => game.Players[game.GetCurrentPlayer()];

        /// <summary>
        /// Fills the bed but for the cell 4,4 with pieces 10 and 11, three pots and two covers.
        /// </summary>
        public static Flowerbed AlmostFull(Game game, int id)
        {
            var bed = game.AllFlowerbeds[id];
            bed.OccupiedBB.bb = (1u << 24) - 1;
            bed.PieceTuples.Add(new PieceCoordinateTuple() { PieceId = 10, Coordinate = C(0, 0) });
            bed.PieceTuples.Add(new PieceCoordinateTuple() { PieceId = 11, Coordinate = C(1, 0) });
            bed.PlacedFlowerpotsCount = 3;
            bed.PlacedPlantCoversCount = 2;
            return bed;
        }

        public static PlacePieceAction Place(int pieceId, int nurseryY, int x, int y, int flowerbedIndex = 0)
        {
            return new PlacePieceAction() { PieceId = pieceId, NurseryCoordinate = C(0, nurseryY), StartCoordinate = C(x, y), FlowerbedIndex = flowerbedIndex };
        }

        public static void Reply(Game game, ICXGMessageManager messageManager, int integerReply)
        {
            game.RoundDescription.IntegerReply = integerReply;
            ActionController.CompleteAction(game, messageManager, true);
        }

        /// <summary>
        /// Everything an undo must put back, as text.
        /// </summary>
        public static string State(Game game)
        {
            var parts = new List<object>
            {
                game.GamePhase, game.Rambled, game.Placed, game.CentralFlowerBed, game.BeehiveTokensAwarded, game.GetCurrentPlayer(),
                game.Nursery.GardnerPos, game.Nursery.GardnerCounter, game.MetaGameInfos.GameEnded,
                string.Join(",", game.Nursery.Pieces.Cast<int>()),
                string.Join(",", game.GardenPath),
                string.Join(",", game.RoundDescription.EnqueuedActions.Select(a => a.Type)),
            };
            parts.AddRange(game.AllFlowerbeds.Select(b => string.Join(",", b.Darkside, b.OccupiedBB.bb, b.PlacedCatsBB.bb, b.PlacedFlowerpotsBB.bb, b.PlacedFlowerpotsCount, b.PlacedPlantCoversCount, b.PieceTuples.Count)));
            parts.AddRange(game.Players.Values.Select(p => string.Join(",", p.Cats, p.Beehives, string.Join("/", p.FlowerpotsScorers), string.Join("/", p.PlantCoversScorers), string.Join("/", p.FlowerbedsIds))));
            parts.AddRange(game.AllPieces.Select(p => p.Orientation + "" + p.Flipped));
            return string.Join(" | ", parts);
        }
    }
}
