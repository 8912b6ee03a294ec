using System;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.BaseLogic.BaseController
{
    public static class TurnTimeHelper
    {
        /// <summary>
        /// Settles the player who just finished: the quota is the time left until the due time,
        /// and never below zero.
        /// </summary>
        public static void SetPlayerTimeQuota(BaseGame game, Guid id)
        {
            BasePlayer player = game.GetBasePlayer(id);
            TimeSpan left = player.DueTime - DateTime.UtcNow;
            player.TimeQuota = left < TimeSpan.Zero ? TimeSpan.Zero : left;
        }

        /// <summary>
        /// Starts the player's turn: the due time is now plus the time the player has left.
        /// </summary>
        public static void SetPlayerDueTime(BaseGame game, Guid id)
        {
            BasePlayer player = game.GetBasePlayer(id);
            player.DueTime = DateTime.UtcNow + player.TimeQuota;
        }
    }
}
