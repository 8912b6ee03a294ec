namespace garvoVo.Logic.CXG.Model.Actions
{
    public class RetractScoringCubeAction : CXGActionBase
    {
        public bool Flowerpot;
        public int ChosenIndex;

        /// <summary>
        /// A flowerpot cube goes back 2, a plant cover cube 1.
        /// </summary>
        public int Amount
        {
            get { return Flowerpot ? 2 : 1; }
        }

        public RetractScoringCubeAction()
        {
            Type = ActionType.RetractScoringCube;
        }
    }
}
