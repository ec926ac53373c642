namespace DBUtility
{
    /// <summary>
    /// A grid cell position: the row index and the column index.
    /// </summary>
    public class Cell
    {
        public int Row;
        public int Col;
    }
}
