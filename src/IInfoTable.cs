/// <summary>
/// A table loaded from the data files: its row count and a row by its int key.
/// </summary>
public interface IInfoTable
{
    int GetCount();

    baseInfo GetData(int key);
}
