/*
 * Refill phase action holding oldRambled and oldPlaced, which match the Rambled and Placed flags
 * on Game.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class RefillPhaseAction : CXGActionBase
    {
        public bool oldRambled;
        public bool oldPlaced;

        public RefillPhaseAction()
        {
            Type = ActionType.RefillPhase;
        }
    }
}
