/// <summary>
/// Abstract base for the row classes that the info table lookups return.
/// </summary>
public abstract class baseInfo
{
    protected baseInfo()
    {
    }
}
