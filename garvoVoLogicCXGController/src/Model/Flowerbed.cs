/*
 * State of one 5x5 bed: bitboards of its taken, cat and pot cells, the symbol counts that serve as
 * its score, and the pieces laid on it.
 */
using System.Collections.Generic;

namespace garvoVo.Logic.CXG.Model
{
    public class Flowerbed
    {
        public int Id;
        public bool Darkside;
        /// <summary>
        /// PlacePiece ORs cells into this bitboard, and CheckIfFlowerbedIsFilled compares it with
        /// all 25 bits set.
        /// </summary>
        public BB5x5 OccupiedBB;
        public BB5x5 PlacedCatsBB;
        public BB5x5 PlacedFlowerpotsBB;
        public int PlacedFlowerpotsCount;
        public int PlacedPlantCoversCount;
        public List<PieceCoordinateTuple> PieceTuples = new List<PieceCoordinateTuple>();

        /// <summary>
        /// Copies every value into target, the piece tuples as a new list.
        /// </summary>
        public void ValueCopy(Flowerbed target)
        {
            target.Id = Id;
            target.Darkside = Darkside;
            target.OccupiedBB = OccupiedBB;
            target.PlacedCatsBB = PlacedCatsBB;
            target.PlacedFlowerpotsBB = PlacedFlowerpotsBB;
            target.PlacedFlowerpotsCount = PlacedFlowerpotsCount;
            target.PlacedPlantCoversCount = PlacedPlantCoversCount;
            // Without a new list, a later PlacePiece on either bed would also add its tuple to the
            // other.
            target.PieceTuples = new List<PieceCoordinateTuple>(PieceTuples);
        }
    }
}
