/*
 * Turn-order and end-of-game helpers for a Game. Seat neighbours come from the order of the
 * Players keys, and EndPhase marks the game as ended and tells the players.
 */
using System;
using System.Linq;
using garvoVo.Logic.CXG.Model;

namespace garvoVo.Logic.CXG.Controller
{
    public static class GameLogicController
    {
        /// <summary>
        /// The player after the given one in seat order; the last is followed by the first.
        /// </summary>
        public static Guid GetNextPlayer(Game game, Guid id)
        {
            return GetSeatNeighbour(game, id, 1);
        }

        public static Guid GetPriorPlayer(Game game, Guid id)
        {
            return GetSeatNeighbour(game, id, -1);
        }

        static Guid GetSeatNeighbour(Game game, Guid id, int step)
        {
            var seats = game.Players.Keys.ToList();
            // Adding Count before % keeps the index non-negative; with 2 seats, the player before
            // seat 0 is (0-1+2)%2 = 1.
            return seats[(seats.IndexOf(id) + step + seats.Count) % seats.Count];
        }

        public static bool AllPlayersHaveNoFlowerbeds(Game game)
        {
            return game.Players.Values.All(p => !p.HasFlowerbed());
        }

        public static void EndPhase(Game game, ICXGMessageManager messageManager)
        {
            game.GamePhase = GamePhase.ScoringPhase;
            game.MetaGameInfos.GameEnded = true;
            messageManager.DisplayEndGame();
        }
    }
}
