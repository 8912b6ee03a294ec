/*
 * Data for a scoring-cube advance: Flowerpot picks the flowerpot or plant cover kind, Amount gives
 * the steps and ChosenIndex the track.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class AdvanceScoringCubeAction : CXGActionBase
    {
        public bool Flowerpot;
        public int Amount;
        public int ChosenIndex;
        public int OldScorerLevel;
        public bool CatAwarded;
        public bool BeehiveAwarded;

        public AdvanceScoringCubeAction()
        {
            Type = ActionType.AdvanceScoringCube;
        }
    }
}
