using System;

namespace garvoVo.BaseLogic.BaseModel
{
    public class BasePlayer
    {
        public Guid Id;
        /// <summary>
        /// The time the player has left for the rest of the game.
        /// </summary>
        public TimeSpan TimeQuota;
        /// <summary>
        /// The moment the current turn's time runs out.
        /// </summary>
        public DateTime DueTime;
    }
}
