// Stand-in for the GameOnStore SDK (the game's server and store SDK, not available here): its service mode.
namespace GameOnStore
{
    public enum ServiceMode
    {
        Dev,
        Live
    }
}
