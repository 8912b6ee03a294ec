/*
 * Begins a player's turn, as the example's first action does; its one field is oldPlaced.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class StartTurnPhaseAction : CXGActionBase
    {
        public bool oldPlaced;

        public StartTurnPhaseAction()
        {
            Type = ActionType.StartTurnPhase;
        }
    }
}
