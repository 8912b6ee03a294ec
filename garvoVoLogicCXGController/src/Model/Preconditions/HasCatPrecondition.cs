namespace garvoVo.Logic.CXG.Model.Preconditions
{
    /// <summary>
    /// Holds when the current player has a cat.
    /// </summary>
    public class HasCatPrecondition : PreconditionBase
    {
        public HasCatPrecondition()
        {
            Type = PreconditionType.HasCat;
        }
    }
}
