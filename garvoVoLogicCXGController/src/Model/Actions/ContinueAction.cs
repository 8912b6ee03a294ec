/*
 * Moves play on; the example sends one with playerAction set to end a turn.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class ContinueAction : CXGActionBase
    {
        public bool playerAction;

        public ContinueAction()
        {
            Type = ActionType.ContinueAction;
        }
    }
}
