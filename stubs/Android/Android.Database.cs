// Stand-in for Android.Database (Mono.Android): cursors over rows a content provider returns.
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : System.IDisposable
    {
        int Count { get; }
        int Position { get; }
        bool MoveToNext();
        bool MoveToPosition(int position);
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] columnValues) => rows.Add(columnValues);

        public int Count => rows.Count;
        public int Position { get; private set; } = -1;
        public bool MoveToNext() => MoveToPosition(Position + 1);

        public bool MoveToPosition(int position)
        {
            Position = System.Math.Max(-1, System.Math.Min(position, rows.Count));
            return Position >= 0 && Position < rows.Count;
        }

        /// <summary>
        /// Off a row, List indexing throws ArgumentOutOfRangeException here. Android's MatrixCursor
        /// throws CursorIndexOutOfBoundsException.
        /// </summary>
        public string GetString(int columnIndex) => rows[Position][columnIndex]?.ToString();

        public void Close()
        {
        }
    }
}
