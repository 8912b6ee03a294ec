/*
 * Holds ChosenIndex, the flowerbed choice made for scoring.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class ChoseFlowerbedToScoreAction : CXGActionBase
    {
        public int ChosenIndex;

        public ChoseFlowerbedToScoreAction()
        {
            Type = ActionType.ChoseFlowerbedToScore;
        }
    }
}
