/*
 * Names a flowerbed index and a cell for a cat, the kind of cell CanPlaceSinglePiece checks for
 * being on the bed and free.
 */
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public class PlaceCatAction : CXGActionBase
    {
        public int ChosenFlowerbedIndex;
        public Coordinate ChosenCoordinate;
        public bool oldRambled;

        public PlaceCatAction()
        {
            Type = ActionType.PlaceCat;
        }
    }
}
