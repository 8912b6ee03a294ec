/*
 * Lists the pieces placed into the nursery as id and coordinate tuples, with the Ramble flag
 * alongside.
 */
using garvoVo.BaseLogic.BaseModel;
using System.Collections.Generic;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public class RefillNurseryAction : CXGActionBase
    {
        public bool Ramble;
        public List<PieceCoordinateTuple> PlacedPieces;

        public RefillNurseryAction()
        {
            Type = ActionType.RefillNursery;
        }
    }
}
