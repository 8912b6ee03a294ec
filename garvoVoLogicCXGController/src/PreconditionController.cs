/*
 * Decides whether a precondition holds in a game by switching on its kind: a HasCat check needs
 * the player whose turn it is to hold at least one cat.
 */
using System;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Preconditions;

namespace garvoVo.Logic.CXG.Controller
{
    public static class PreconditionController
    {
        public static bool EvaluatePrecondition(PreconditionBase pc, Game game)
        {
            switch (pc.Type)
            {
                case PreconditionType.HasCat:
                    return game.Players[game.GetCurrentPlayer()].Cats > 0;
                default:
                    // Any other value, such as a number cast to the enum, throws.
                    throw new Exception("Precondition of type " + pc.Type + " not implemented.");
            }
        }
    }
}
