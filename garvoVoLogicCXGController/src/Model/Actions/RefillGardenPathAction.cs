/*
 * Names a flowerbed both by index and by id, and can hold a whole Flowerbed object in
 * fullFlowerbedArchive.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class RefillGardenPathAction : CXGActionBase
    {
        public int FlowerbedIndex;
        public int FlowerbedId;
        public Flowerbed fullFlowerbedArchive;

        public RefillGardenPathAction()
        {
            Type = ActionType.RefillGardenPath;
        }
    }
}
