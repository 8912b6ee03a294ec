using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Model;

namespace garvoVo.Logic.CXG.Controller
{
    public static class PieceController
    {
        public static void ResetOrientation(Piece piece)
        {
            piece.Orientation = 0;
            piece.Flipped = false;
        }

        public static void TurnClockwise(Piece piece)
        {
            piece.Orientation = (short)((piece.Orientation + 1) % 4);
        }

        public static void Flip(Piece piece)
        {
            piece.Flipped = !piece.Flipped;
        }

        /// <summary>
        /// The piece's cells as it lies now: its base cells turned Orientation times clockwise,
        /// then mirrored when Flipped, moved so that the smallest X and Y are 0.
        /// </summary>
        public static List<Coordinate> GetCoordinates(Piece piece)
        {
            var cells = piece.Coordinates.Select(c => new Coordinate() { X = c.X, Y = c.Y }).ToList();
            foreach (var c in cells)
            {
                for (int i = 0; i < piece.Orientation; i++)
                {
                    int x = c.X;
                    c.X = -c.Y;
                    c.Y = x;
                }
                if (piece.Flipped)
                {
                    c.X = -c.X;
                }
            }
            int minx = cells.Min(c => c.X), miny = cells.Min(c => c.Y);
            foreach (var c in cells)
            {
                c.X -= minx;
                c.Y -= miny;
            }
            return cells;
        }
    }
}
