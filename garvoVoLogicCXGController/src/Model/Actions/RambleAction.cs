/*
 * Carries only DidRamble, a flag for whether a ramble took place.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class RambleAction : CXGActionBase
    {
        public bool DidRamble;

        public RambleAction()
        {
            Type = ActionType.Ramble;
        }
    }
}
