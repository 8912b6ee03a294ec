using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model
{
    /// <summary>
    /// A bitboard of a 5x5 flowerbed: bit Y*5+X stands for the cell X, Y.
    /// </summary>
    public struct BB5x5
    {
        public uint bb;

        public BB5x5(Coordinate coordinate)
        {
            bb = 1u << (coordinate.Y * 5 + coordinate.X);
        }

        public static BB5x5 operator |(BB5x5 a, BB5x5 b)
        {
            return new BB5x5 { bb = a.bb | b.bb };
        }

        public static BB5x5 operator ^(BB5x5 a, BB5x5 b)
        {
            return new BB5x5 { bb = a.bb ^ b.bb };
        }
    }
}
