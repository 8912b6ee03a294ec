/*
 * Action for the gardener phase, carrying gardener counter and position fields and a list of
 * cleared flowerbeds.
 */
using System.Collections.Generic;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public class GardenerPhaseAction : CXGActionBase
    {
        public int oldGardnerCounter;
        public int oldGardnerPos;
        public List<int> ClearedFlowerbeds;

        public GardenerPhaseAction()
        {
            Type = ActionType.GardenerPhase;
        }
    }
}
