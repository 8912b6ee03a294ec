/*
 * Per-player counts: cats gathered and placed, pots placed, beds completed.
 */
namespace garvoVo.Logic.CXG.Model
{
    public class PlayerStats
    {
        public int GatheredCats;
        public int PlacedCats;
        public int PlacedPots;
        public int CompletedFlowerbeds;
    }
}
