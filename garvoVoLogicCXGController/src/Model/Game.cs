using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Model.Actions;

namespace garvoVo.Logic.CXG.Model
{
    public class Game : BaseGame
    {
        /// <summary>
        /// The players in seat order, the order in which they were added.
        /// </summary>
        public Dictionary<Guid, Player> Players = new Dictionary<Guid, Player>();
        public RoundDescription RoundDescription = new RoundDescription();
        public List<CXGActionBase> PlayedActionList = new List<CXGActionBase>();
        public GamePhase GamePhase;
        public Nursery Nursery = new Nursery();
        /// <summary>
        /// Every flowerbed, indexed by its Id.
        /// </summary>
        public List<Flowerbed> AllFlowerbeds = new List<Flowerbed>();
        /// <summary>
        /// Every piece, indexed by its ID.
        /// </summary>
        public List<Piece> AllPieces = new List<Piece>();
        /// <summary>
        /// The id of the flowerbed in the middle of the table.
        /// </summary>
        public int CentralFlowerBed;
        /// <summary>
        /// The ids of the pieces waiting to enter the nursery; the front is taken first.
        /// </summary>
        public List<int> GardenPath = new List<int>();
        public bool Rambled;
        public bool Placed;
        /// <summary>
        /// Set on a copy of the game that the AI drives forward.
        /// </summary>
        public bool Copy;
        public bool StopContinuing;
        public int BeehiveTokensAwarded;

        Guid currentPlayer;

        public Guid GetCurrentPlayer()
        {
            return currentPlayer;
        }

        public void SetCurrentPlayer(Guid id)
        {
            currentPlayer = id;
        }

        public override BasePlayer GetBasePlayer(Guid id)
        {
            return Players[id];
        }
    }
}
