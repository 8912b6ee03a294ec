/*
 * Keeps a 5x5 bed's taken cells as a BB5x5 bitboard and its laid pieces as tuples. Placing and
 * undoing both get the piece's cells from GetPieceBB, which shifts them by the start and rejects
 * any cell off the bed. Placing ORs the cells in after an overlap check, and undoing XORs them
 * out. The other methods only read this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.CXG.Model;

namespace garvoVo.Logic.CXG.Controller
{
    public static class FlowerbedController
    {
        /// <summary>
        /// Sets the 25 low bits, one for each cell from bit 0 to bit 24 (bit Y*5+X).
        /// </summary>
        const uint FullBB = (1u << 25) - 1;

        /// <summary>
        /// Lays the piece, as it lies now, with its cells offset by start. Every cell must be on
        /// the bed and free.
        /// </summary>
        public static void PlacePiece(Flowerbed flowerbed, Piece piece, Coordinate start)
        {
            BB5x5 cells = GetPieceBB(piece, start);
            // Overlap is checked before anything is written, so a throw here leaves the bed
            // unchanged.
            if ((flowerbed.OccupiedBB.bb & cells.bb) != 0)
            {
                throw new Exception("Piece overlaps a taken cell");
            }
            flowerbed.OccupiedBB = flowerbed.OccupiedBB | cells;
            flowerbed.PieceTuples.Add(new PieceCoordinateTuple() { PieceId = piece.ID, Coordinate = start, Orientation = piece.Orientation, Flipped = piece.Flipped });
        }

        public static void UndoPlacePiece(Flowerbed flowerbed, Piece piece, Coordinate start)
        {
            // XOR clears exactly the piece's bits only if the piece has the same pose and start as
            // when it was placed. RemoveAll drops every tuple with that ID.
            flowerbed.OccupiedBB = flowerbed.OccupiedBB ^ GetPieceBB(piece, start);
            flowerbed.PieceTuples.RemoveAll(t => t.PieceId == piece.ID);
        }

        static BB5x5 GetPieceBB(Piece piece, Coordinate start)
        {
            var cells = new BB5x5();
            foreach (Coordinate c in PieceController.GetCoordinates(piece))
            {
                // For example, piece cell (2,0) at start (0,3) lands on (2,3), which is bit 17.
                var cell = new Coordinate() { X = c.X + start.X, Y = c.Y + start.Y };
                if (!IsOnFlowerbed(cell))
                {
                    throw new Exception("Piece lies off the flowerbed");
                }
                cells = cells | new BB5x5(cell);
            }
            return cells;
        }

        static bool IsOnFlowerbed(Coordinate c)
        {
            return c.X >= 0 && c.X < 5 && c.Y >= 0 && c.Y < 5;
        }

        /// <summary>
        /// True when the cell is on the bed and free, so a pot or a cat can go there.
        /// </summary>
        public static bool CanPlaceSinglePiece(Flowerbed flowerbed, Coordinate c)
        {
            return IsOnFlowerbed(c) && (flowerbed.OccupiedBB.bb & new BB5x5(c).bb) == 0;
        }

        public static bool CheckIfFlowerbedIsFilled(Flowerbed flowerbed)
        {
            return flowerbed.OccupiedBB.bb == FullBB;
        }

        public static void GetScores(Flowerbed flowerbed, ref int flowerpots, ref int plantCovers)
        {
            flowerpots = flowerbed.PlacedFlowerpotsCount;
            plantCovers = flowerbed.PlacedPlantCoversCount;
        }

        public static List<int> GetPiecesToReturn(Flowerbed flowerbed)
        {
            // The ids come back in the order their tuples were added.
            return flowerbed.PieceTuples.Select(t => t.PieceId).ToList();
        }

        public static void InitializeFlowerbed(Flowerbed flowerbed, bool darkside)
        {
            // Resets the bed in place: a fresh Flowerbed that keeps only Id and Darkside is copied
            // over it. Every cell, count and tuple is cleared while the object itself stays the
            // same.
            new Flowerbed() { Id = flowerbed.Id, Darkside = darkside }.ValueCopy(flowerbed);
        }
    }
}
