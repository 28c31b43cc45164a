namespace GameFrame
{
    // Which hints the tips panel shows: the level (4 for the whole game) and the hint.
    public static class Tips
    {
        public static int level = 1;
        public static int activeTipsID;
    }
}
