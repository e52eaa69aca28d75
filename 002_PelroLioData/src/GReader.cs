/*
 * Wraps an open data reader. Read moves to the next row, the indexer reads a column of the current
 * row by name, and Close releases the reader.
 */
using System.Data;

namespace PelroLio.Data
{
    /// <summary>
    /// 读取器对象
    /// </summary>
    public class GReader : GBase
    {
        public GReader(GDataSource dataSource, IDataReader reader)
        {
            this.myDataSource = dataSource;
            this.myInner = reader;
        }

        public IDataReader Inner
        {
            get { return (IDataReader)myInner; }
            set { myInner = value; }
        }

        /// <summary>
        /// Valid only after Read has returned true. The name is the column name as the query
        /// returns it.
        /// </summary>
        public object this[string name]
        {
            get { return Inner[name]; }
        }

        public bool Read()
        {
            return Inner.Read();
        }

        public void Close()
        {
            Inner.Close();
        }
    }
}
