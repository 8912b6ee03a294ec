/*
 * Like the cat action, it names a flowerbed index and a cell, and adds a bonusPot flag and an
 * oldRambled flag.
 */
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public class PlaceFlowerpotAction : CXGActionBase
    {
        public bool bonusPot;
        public int ChosenFlowerbedIndex;
        public Coordinate ChosenCoordinate;
        public bool oldRambled;

        public PlaceFlowerpotAction()
        {
            Type = ActionType.PlaceFlowerpot;
        }
    }
}
