using System;

namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// What the base logic needs of a game, so that it needs no game's own model.
    /// </summary>
    public abstract class BaseGame
    {
        public MetaGameInfos MetaGameInfos = new MetaGameInfos();

        public abstract BasePlayer GetBasePlayer(Guid id);
    }
}
