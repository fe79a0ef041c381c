// The start: does Unity's part (scenes, player loop) and reads commands. Filled in by the start work.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
