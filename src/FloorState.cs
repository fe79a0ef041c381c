/// <summary>
/// State of a floor: closed until bought, open while earning, waiting for a collect, or one of the
/// special floors that are always open.
/// </summary>
public enum FloorState
{
    Closed = 0,
    Open = 1,
    ReadyToGain = 2,
    InfinityOpen = 3,
    Max = 4,
}
