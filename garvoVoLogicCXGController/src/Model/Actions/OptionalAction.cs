/*
 * Wraps one inner Action together with an accepted flag for it.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class OptionalAction : CXGActionBase
    {
        public CXGActionBase Action;
        public bool accepted;

        public OptionalAction()
        {
            Type = ActionType.Optional;
        }
    }
}
