using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model
{
    public class Piece
    {
        public int ID;
        /// <summary>
        /// The flowerpot and plant cover symbols printed on the tile.
        /// </summary>
        public int Flowerpots;
        public int PlantCovers;
        /// <summary>
        /// The tile's cells at orientation 0, not flipped.
        /// </summary>
        public List<Coordinate> Coordinates = new List<Coordinate>();
        /// <summary>
        /// Quarter turns clockwise, 0 to 3.
        /// </summary>
        public short Orientation;
        public bool Flipped;
    }
}
