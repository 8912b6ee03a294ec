/*
 * Names the flowerbed to score by its FlowerbedIndex.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class ScoreFlowerbedAction : CXGActionBase
    {
        public int FlowerbedIndex;

        public ScoreFlowerbedAction()
        {
            Type = ActionType.ScoreFlowerbed;
        }
    }
}
