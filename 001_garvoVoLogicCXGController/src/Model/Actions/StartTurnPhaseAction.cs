namespace garvoVo.Logic.CXG.Model.Actions
{
    public class StartTurnPhaseAction : CXGActionBase
    {
        public StartTurnPhaseAction()
        {
            Type = ActionType.StartTurnPhase;
        }
    }
}
