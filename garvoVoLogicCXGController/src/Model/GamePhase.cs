/*
 * Phases of play; EndPhase switches to ScoringPhase when the game ends.
 */
namespace garvoVo.Logic.CXG.Model
{
    public enum GamePhase
    {
        StartTurnPhase,
        RefillPhase,
        PlantingPhase,
        GardnerPhase,
        ScoringPhase
    }
}
