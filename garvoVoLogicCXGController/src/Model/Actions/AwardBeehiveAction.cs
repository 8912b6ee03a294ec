/*
 * Carries no data of its own, so Type alone marks a beehive award.
 */
namespace garvoVo.Logic.CXG.Model.Actions
{
    public class AwardBeehiveAction : CXGActionBase
    {
        public AwardBeehiveAction()
        {
            Type = ActionType.AwardBeehive;
        }
    }
}
