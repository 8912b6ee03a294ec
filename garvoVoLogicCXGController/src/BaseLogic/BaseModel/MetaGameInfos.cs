/*
 * Game-wide status for the base logic; GameLogicController.EndPhase sets GameEnded to true.
 */
namespace garvoVo.BaseLogic.BaseModel
{
    public class MetaGameInfos
    {
        public bool GameEnded;
    }
}
