namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// A cell on a flowerbed or in the nursery: X is the column, Y the row.
    /// </summary>
    public class Coordinate
    {
        public int X;
        public int Y;
    }
}
