/*
 * Precondition kinds; the evaluator throws on any value without a case.
 */
namespace garvoVo.Logic.CXG.Model.Preconditions
{
    public enum PreconditionType
    {
        HasCat
    }
}
