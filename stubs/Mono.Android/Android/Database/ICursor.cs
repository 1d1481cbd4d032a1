/*
 * Stand-in for Mono.Android (not served by any registry here): rows answered by a content provider.
 */
namespace Android.Database
{
    /// <summary>
    /// Rows of named columns, read one row at a time.
    /// </summary>
    public interface ICursor
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);

        void Close();
    }
}
