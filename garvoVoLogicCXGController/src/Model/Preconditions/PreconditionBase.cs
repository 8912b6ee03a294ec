/*
 * Base of all preconditions; the evaluator switches on Type alone.
 */
namespace garvoVo.Logic.CXG.Model.Preconditions
{
    public abstract class PreconditionBase
    {
        public PreconditionType Type;
    }
}
