namespace garvoVo.Logic.CXG.Model
{
    /// <summary>
    /// The 4x4 grid of pieces and the gardener walking round it.
    /// </summary>
    public class Nursery
    {
        /// <summary>
        /// Piece ids by [X, Y]; -1 marks an empty cell.
        /// </summary>
        public int[,] Pieces = new int[4, 4];
        /// <summary>
        /// The gardener's position on the path round the nursery, 0 to 19.
        /// </summary>
        public int GardnerPos;
        /// <summary>
        /// The position at which a lap ends.
        /// </summary>
        public int GardnerTurnPos;
        /// <summary>
        /// The laps completed, up to 6.
        /// </summary>
        public int GardnerCounter;
    }
}
