namespace garvoVo.BaseLogic.AI
{
    public static class AlwaysAIBridge
    {
        /// <summary>
        /// When set, every player is prompted as an AI player is.
        /// </summary>
        public static bool AlwaysAI;
    }
}
