/*
 * Plays one scripted turn against the rules engine and prints each message the engine sends.
 * NewGame builds two players, five beds and eleven pieces, and leaves Anna's first bed one cell
 * short with one tile in the nursery. Main then drives the turn in order: start it, place that
 * tile, answer the return-order question and any cube prompts, then end it. Each answer is written
 * into RoundDescription before CompleteAction is called. Messages reach PrintingMessageManager
 * through a DispatchProxy, which turns player ids into names through the shared Names map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Controller;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Actions;

namespace CXGExample
{
    /// <summary>
    /// The caller's message manager: it prints every message the rules engine sends.
    /// </summary>
    public class PrintingMessageManager : DispatchProxy
    {
        /// <summary>
        /// NewGame fills this map, and Show looks up every Guid argument here, so an id that was
        /// never added throws.
        /// </summary>
        public static Dictionary<Guid, string> Names = new Dictionary<Guid, string>();

        /// <summary>
        /// Every interface call lands here, and returning null is enough because all
        /// ICXGMessageManager methods return void.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Console.WriteLine("  " + targetMethod.Name + "(" + string.Join(", ", args.Select(Show)) + ")");
            return null;
        }

        /// <summary>
        /// Lists are formatted element by element through Show again, so a List&lt;Coordinate&gt;
        /// prints as [(0,0), (1,2)].
        /// </summary>
        static string Show(object arg)
        {
            if (arg is Guid id)
                return Names[id];
            if (arg is Coordinate c)
                return "(" + c.X + "," + c.Y + ")";
            if (arg is IEnumerable list)
                return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
            return arg.ToString();
        }
    }

    public static class Program
    {
        static Coordinate C(int x, int y)
        {
            return new Coordinate() { X = x, Y = y };
        }

        /// <summary>
        /// Lays length cells along row 0, from (0,0) to (length-1,0); for example, Tile(8, 0, 1, 4)
        /// is a four-cell row with one plant cover symbol.
        /// </summary>
        static Piece Tile(int id, int flowerpots, int plantCovers, int length)
        {
            var piece = new Piece() { ID = id, Flowerpots = flowerpots, PlantCovers = plantCovers };
            piece.Coordinates.AddRange(Enumerable.Range(0, length).Select(x => C(x, 0)));
            return piece;
        }

        /// <summary>
        /// Two players with two beds each and a fifth bed in the middle. Anna's first bed holds
        /// four rows of five and a row of four: one tile short of full.
        /// </summary>
        static Game NewGame()
        {
            var game = new Game();
            foreach (string name in new[] { "Anna", "Ben" })
            {
                // Ids 2n and 2n+1 give Anna beds 0 and 1 and Ben beds 2 and 3, which leaves bed 4
                // as the central one.
                var player = new Player() { Id = Guid.NewGuid(), FlowerbedsIds = new[] { 2 * game.Players.Count, 2 * game.Players.Count + 1 } };
                game.Players.Add(player.Id, player);
                PrintingMessageManager.Names[player.Id] = name;
            }
            for (int id = 0; id < 5; id++)
            {
                game.AllFlowerbeds.Add(new Flowerbed() { Id = id });
            }
            game.CentralFlowerBed = 4;

            // Pieces are added in ID order, so AllPieces[id] is the piece with that id. Pieces 0
            // to 3 are single cells, 4 to 8 are rows, and 9 and 10 are short rows.
            game.AllPieces.AddRange(new[] { Tile(0, 1, 0, 1), Tile(1, 0, 1, 1), Tile(2, 1, 0, 1), Tile(3, 0, 0, 1) });
            game.AllPieces.AddRange(new[] { Tile(4, 1, 0, 5), Tile(5, 1, 1, 5), Tile(6, 1, 0, 5), Tile(7, 1, 0, 5), Tile(8, 0, 1, 4) });
            game.AllPieces.AddRange(new[] { Tile(9, 0, 1, 2), Tile(10, 1, 0, 3) });
            var bed = game.AllFlowerbeds[0];
            // Row r takes piece 4+r at (0,r), and piece 8 has only four cells, so (4,4) stays
            // free. PlacePiece sets no counts, so they are summed here: 4 pots and 2 plant covers.
            for (int row = 0; row < 5; row++)
            {
                Piece piece = game.AllPieces[4 + row];
                FlowerbedController.PlacePiece(bed, piece, C(0, row));
                bed.PlacedFlowerpotsCount += piece.Flowerpots;
                bed.PlacedPlantCoversCount += piece.PlantCovers;
            }

            // The index pair i%4, i/4 covers all 16 cells, so every cell starts empty before tile
            // 0 goes in.
            for (int i = 0; i < 16; i++)
            {
                game.Nursery.Pieces[i % 4, i / 4] = -1;
            }
            game.Nursery.Pieces[0, 0] = 0;
            game.GardenPath.AddRange(new[] { 1, 2, 3, 9, 10 });
            game.SetCurrentPlayer(game.Players.Keys.First());
            game.GamePhase = GamePhase.StartTurnPhase;
            return game;
        }

        public static void Main()
        {
            var game = NewGame();
            var messageManager = DispatchProxy.Create<ICXGMessageManager, PrintingMessageManager>();
            Player anna = game.Players[game.GetCurrentPlayer()];

            Console.WriteLine("Anna starts her turn:");
            ActionController.CheckAndExecuteAction(new StartTurnPhaseAction(), game, messageManager, true);

            Console.WriteLine("Anna plants tile 0 on the last free cell of her first bed:");
            // The one-cell tile at (4,4) takes the last free cell, which fills the bed.
            var place = new PlacePieceAction() { PieceId = 0, NurseryCoordinate = C(0, 0), FlowerbedIndex = 0, StartCoordinate = C(4, 4) };
            ActionController.CheckAndExecuteAction(place, game, messageManager, true);

            Console.WriteLine("Anna gives the order in which the bed's tiles go back to the garden path:");
            // The reply is the bed's piece ids in reverse of the order they were recorded.
            // AsEnumerable makes Reverse the LINQ method, which returns a new sequence, whereas
            // List.Reverse would reverse the list in place and return nothing.
            game.RoundDescription.IntegerArrayReply = FlowerbedController.GetPiecesToReturn(game.AllFlowerbeds[0]).AsEnumerable().Reverse().ToArray();
            ActionController.CompleteAction(game, messageManager, true);

            // Repeats while the engine still waits on a cube choice, and answers track 0 each
            // time.
            while (game.RoundDescription.ActionToComplete is AdvanceScoringCubeAction)
            {
                Console.WriteLine("Anna advances the cube on her first track:");
                game.RoundDescription.IntegerReply = 0;
                ActionController.CompleteAction(game, messageManager, true);
            }

            Console.WriteLine("Anna ends her turn:");
            ActionController.CheckAndExecuteAction(new ContinueAction() { playerAction = true }, game, messageManager, true);

            Console.WriteLine("Garden path: " + string.Join(", ", game.GardenPath));
            Console.WriteLine("Anna's flowerpot tracks: " + string.Join(" ", anna.FlowerpotsScorers) + "; plant cover tracks: " + string.Join(" ", anna.PlantCoversScorers));
        }
    }
}
