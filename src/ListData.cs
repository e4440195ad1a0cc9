/// <summary>
/// Holds a fixed array of RowCount (32) list rows, created empty.
/// </summary>
public class ListData
{
    private static int instantiationCount = 0;
    public const int RowCount = 32;
    public DataRow[] Rows;
    public ListData()
    {
        instantiationCount++;
        Rows = new DataRow[RowCount];
    }
}
