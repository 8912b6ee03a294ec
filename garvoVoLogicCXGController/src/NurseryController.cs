using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Model;

namespace garvoVo.Logic.CXG.Controller
{
    public static class NurseryController
    {
        /// <summary>
        /// The four nursery cells the gardener faces from the position, nearest first: the columns
        /// from 0 to 3 and from 10 to 13, the rows from 5 to 8 and from 15 to 18, and a diagonal
        /// from each corner position 4, 9, 14 and 19.
        /// </summary>
        public static List<Coordinate> GetCoordinatesFromCurrentGardner(int pos)
        {
            var coords = new List<Coordinate>();
            for (int i = 0; i < 4; i++)
            {
                if (pos < 4)
                    coords.Add(new Coordinate() { X = pos, Y = i });
                else if (pos == 4)
                    coords.Add(new Coordinate() { X = i, Y = i });
                else if (pos < 9)
                    coords.Add(new Coordinate() { X = 3 - i, Y = pos - 5 });
                else if (pos == 9)
                    coords.Add(new Coordinate() { X = 3 - i, Y = i });
                else if (pos < 14)
                    coords.Add(new Coordinate() { X = 13 - pos, Y = 3 - i });
                else if (pos == 14)
                    coords.Add(new Coordinate() { X = 3 - i, Y = 3 - i });
                else if (pos < 19)
                    coords.Add(new Coordinate() { X = i, Y = 18 - pos });
                else
                    coords.Add(new Coordinate() { X = i, Y = 3 - i });
            }
            return coords;
        }

        /// <summary>
        /// The ids of the pieces in the row the gardener faces; empty cells are left out.
        /// </summary>
        public static List<int> GetPiecesFromCurrentGardnerPos(Nursery nursery)
        {
            var pieces = new List<int>();
            foreach (Coordinate c in GetCoordinatesFromCurrentGardner(nursery.GardnerPos))
            {
                if (nursery.Pieces[c.X, c.Y] != -1)
                {
                    pieces.Add(nursery.Pieces[c.X, c.Y]);
                }
            }
            return pieces;
        }
    }
}
