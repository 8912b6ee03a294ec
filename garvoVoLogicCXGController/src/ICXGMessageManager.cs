/*
 * Declares every call by which the rules engine reaches the outside: fifteen Display calls that
 * report a change and nine Interaction calls that ask a player to decide. All of them return void,
 * so nothing comes back through them. AIMessageManager implements the interface by ignoring
 * Display calls and halting the game copy on each Interaction call.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Controller
{
    /// <summary>
    /// What the rules engine tells the players. Display… calls show what happened; Interaction…
    /// calls ask a player for the reply that CompleteAction then reads from the RoundDescription.
    /// The library's caller hands it in.
    /// </summary>
    public interface ICXGMessageManager
    {
        void DisplayAdvanceGarnder(bool isnotlast);
        void DisplayAdvanceScoringCube(Guid playerId, bool flowerpot, int index, int amount);
        void DisplayChangeFlowerbeds(Guid playerId, int oldFlowerbedId, int newFlowerbedId);
        void DisplayDiscardFlowerBed(Guid playerId, int flowerbedIndex);
        void DisplayEarnCat(Guid playerId);
        void DisplayEarnFlowerpot(Guid playerId);
        void DisplayEndGame();
        void DisplayPlaceCat(Guid playerId, Coordinate coordinate, int flowerbedIndex);
        void DisplayPlaceFlowerpot(Guid playerId, Coordinate coordinate, int flowerbedIndex);
        /// <summary>
        /// The pose values match what PlacePiece stores in a PieceCoordinateTuple: orientation,
        /// flipped and the start cell on the bed.
        /// </summary>
        void DisplayPlaceFlowerTile(Guid playerId, int pieceId, short orientation, bool flipped, Coordinate startCoordinate, int flowerbedIndex);
        void DisplayPlayerEarnBeehive(Guid playerId, int beehives);
        void DisplayRefillGardenPath(int[] pieceIds, int flowerbedIndex);
        void DisplayRefillNursery(List<Coordinate> coordinates, List<int> pieceIds, bool ramble);
        void DisplayRetractScoringCube(Guid playerId, bool flowerpot, int index, int amount);
        void DisplaySpendCat(Guid playerId);

        /// <summary>
        /// The example answers this call by setting RoundDescription.IntegerReply to a track index
        /// and then calling CompleteAction.
        /// </summary>
        void InteractionAdvanceScoringCube(Guid playerId, bool flowerpot, int amount);
        void InteractionChooseFlowerbedToScore(Guid playerId);
        void InteractionOptional(Guid playerId);
        void InteractionPlaceCat(Guid playerId);
        void InteractionPlaceFlowerpot(Guid playerId);
        void InteractionPlayerEndTurn(Guid playerId);
        void InteractionPlayerTurn(Guid playerId, bool chooseRetractTrack);
        void InteractionRefillGardenPath(Guid playerId, int[] pieceIds, int flowerbedIndex);
        void InteractionRetractScoringCube(Guid playerId, bool flowerpot, int amount);
    }
}
