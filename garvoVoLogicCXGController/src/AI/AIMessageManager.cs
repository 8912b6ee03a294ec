/*
 * Gives the engine a message manager that shows nothing and only records, through
 * Game.StopContinuing, that a player's reply is now due. All fifteen Display methods are empty,
 * and each of the nine Interaction methods goes through Stop. Nothing here clears the flag again.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Controller;
using garvoVo.Logic.CXG.Model;

namespace garvoVo.Logic.CXG.AI
{
    /// <summary>
    /// The message manager of a game copy that the AI drives forward. Nothing is shown; a call
    /// that asks for a decision stops the copy there, so that it does not continue by itself.
    /// </summary>
    public class AIMessageManager : ICXGMessageManager
    {
        /// <summary>
        /// Stop writes StopContinuing on this game, so it has to be the same instance the engine is
        /// running on.
        /// </summary>
        public Game Game;

        public AIMessageManager(Game game)
        {
            Game = game;
        }

        /// <summary>
        /// Only sets the flag; the engine call that asked for the interaction still returns
        /// normally.
        /// </summary>
        void Stop()
        {
            Game.StopContinuing = true;
        }

        /// <summary>
        /// Display calls have nothing to show on a copy and leave the game untouched.
        /// </summary>
        public void DisplayAdvanceGarnder(bool isnotlast) { }
        public void DisplayAdvanceScoringCube(Guid playerId, bool flowerpot, int index, int amount) { }
        public void DisplayChangeFlowerbeds(Guid playerId, int oldFlowerbedId, int newFlowerbedId) { }
        public void DisplayDiscardFlowerBed(Guid playerId, int flowerbedIndex) { }
        public void DisplayEarnCat(Guid playerId) { }
        public void DisplayEarnFlowerpot(Guid playerId) { }
        public void DisplayEndGame() { }
        public void DisplayPlaceCat(Guid playerId, Coordinate coordinate, int flowerbedIndex) { }
        public void DisplayPlaceFlowerpot(Guid playerId, Coordinate coordinate, int flowerbedIndex) { }
        public void DisplayPlaceFlowerTile(Guid playerId, int pieceId, short orientation, bool flipped, Coordinate startCoordinate, int flowerbedIndex) { }
        public void DisplayPlayerEarnBeehive(Guid playerId, int beehives) { }
        public void DisplayRefillGardenPath(int[] pieceIds, int flowerbedIndex) { }
        public void DisplayRefillNursery(List<Coordinate> coordinates, List<int> pieceIds, bool ramble) { }
        public void DisplayRetractScoringCube(Guid playerId, bool flowerpot, int index, int amount) { }
        public void DisplaySpendCat(Guid playerId) { }

        /// <summary>
        /// Each Interaction call marks a point where a decision is needed, and its arguments are
        /// ignored.
        /// </summary>
        public void InteractionAdvanceScoringCube(Guid playerId, bool flowerpot, int amount) { Stop(); }
        public void InteractionChooseFlowerbedToScore(Guid playerId) { Stop(); }
        public void InteractionOptional(Guid playerId) { Stop(); }
        public void InteractionPlaceCat(Guid playerId) { Stop(); }
        public void InteractionPlaceFlowerpot(Guid playerId) { Stop(); }
        public void InteractionPlayerEndTurn(Guid playerId) { Stop(); }
        public void InteractionPlayerTurn(Guid playerId, bool chooseRetractTrack) { Stop(); }
        public void InteractionRefillGardenPath(Guid playerId, int[] pieceIds, int flowerbedIndex) { Stop(); }
        public void InteractionRetractScoringCube(Guid playerId, bool flowerpot, int amount) { Stop(); }
    }
}
