/*
 * Names the nursery tile and its cell there, its pose, and the flowerbed and start cell it goes
 * to.
 */
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public class PlacePieceAction : CXGActionBase
    {
        public int PieceId;
        public Coordinate NurseryCoordinate;
        public short Orientation;
        public bool Flipped;
        public int FlowerbedIndex;
        public Coordinate StartCoordinate;
        public bool RambledPrior;

        public PlacePieceAction()
        {
            Type = ActionType.PlacePiece;
        }
    }
}
