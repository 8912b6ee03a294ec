/*
 * Names every kind of action; each value has one action class that sets it in its constructor.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public enum ActionType
    {
        Optional,
        PlacePiece,
        PlaceFlowerpot,
        PlaceCat,
        ChoseFlowerbedToScore,
        AdvanceScoringCube,
        RetractScoringCube,
        RefillGardenPath,
        RefillNursery,
        Ramble,
        ScoreFlowerbed,
        AwardBeehive,
        GardenerPhase,
        RefillPhase,
        StartTurnPhase,
        ContinueAction
    }
}
