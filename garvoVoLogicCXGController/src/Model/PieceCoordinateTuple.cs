using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model
{
    /// <summary>
    /// A piece as it lies: where, turned how often and whether flipped.
    /// </summary>
    public class PieceCoordinateTuple
    {
        public int PieceId;
        public Coordinate Coordinate;
        public short Orientation;
        public bool Flipped;
    }
}
