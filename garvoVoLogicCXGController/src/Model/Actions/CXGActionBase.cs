using System.Collections.Generic;
using garvoVo.Logic.CXG.Model.Preconditions;

namespace garvoVo.Logic.CXG.Model.Actions
{
    public abstract class CXGActionBase
    {
        public ActionType Type;
        /// <summary>
        /// All must hold, or the action is skipped.
        /// </summary>
        public List<PreconditionBase> Preconditions;
        /// <summary>
        /// Queued once the action is done.
        /// </summary>
        public List<CXGActionBase> FollowUpActions;
        /// <summary>
        /// Set when a game copy took the action from the queue, so that its undo puts it back.
        /// </summary>
        public bool wasEnqueued;
    }
}
