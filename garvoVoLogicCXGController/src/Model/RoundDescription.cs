using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Model.Actions;

namespace garvoVo.Logic.CXG.Model
{
    /// <summary>
    /// The action waiting for the player's reply, the reply itself, and the queue of actions to
    /// run next.
    /// </summary>
    public class RoundDescription
    {
        public CXGActionBase ActionToComplete;
        public ReplyType ReplyType;
        public bool BooleanReply;
        public int IntegerReply;
        public int[] IntegerArrayReply;
        public int FlowerbedIndexReply;
        public Coordinate CoordinateReply;
        public List<CXGActionBase> EnqueuedActions = new List<CXGActionBase>();

        /// <summary>
        /// Puts the pending action and the replies back to their defaults. The queue stays.
        /// </summary>
        public void Clear()
        {
            ActionToComplete = null;
            ReplyType = ReplyType.None;
            BooleanReply = false;
            IntegerReply = 0;
            IntegerArrayReply = null;
            FlowerbedIndexReply = 0;
            CoordinateReply = null;
        }
    }
}
