namespace garvoVo.Logic.CXG.Model
{
    /// <summary>
    /// The kind of reply the pending action waits for.
    /// </summary>
    public enum ReplyType
    {
        None,
        Boolean,
        Integer,
        IntegerArray,
        Coordinate
    }
}
