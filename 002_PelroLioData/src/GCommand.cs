/*
 * Wraps a provider command bound to the data source's connection, and to its transaction if that
 * transaction is still pending when the command is built. A command built before BeginTransaction
 * is therefore not in that transaction. The Execute methods forward to the inner command:
 * ExecuteReader wraps the reader in a GReader, and ExecuteDataTable copies all rows into a new
 * table.
 */
using System.Data;

namespace PelroLio.Data
{
    /// <summary>
    /// 命令对象
    /// </summary>
    public class GCommand : GBase
    {
        public GCommand(GDataSource dataSource)
        {
            this.myDataSource = dataSource;
            Inner = dataSource.Provider.Inner.CreateCommand();
            Inner.Connection = dataSource.Connection.Inner;
            // A finished transaction no longer has a connection, so only a pending one is joined.
            GTransaction transaction = dataSource.Connection.Transaction;
            // The tests rely on this check. After a rollback through GTransaction, new commands
            // run outside it and their rows are kept.
            if (transaction != null && transaction.Inner.Connection != null) Inner.Transaction = transaction.Inner;
        }

        public GCommand(GDataSource dataSource, string cmdText) : this(dataSource)
        {
            Inner.CommandText = cmdText;
        }

        public IDbCommand Inner
        {
            get { return (IDbCommand)myInner; }
            set { myInner = value; }
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        /// <summary>
        /// The reader stays open until the caller closes the returned GReader.
        /// </summary>
        public GReader ExecuteReader()
        {
            return new GReader(DataSource, Inner.ExecuteReader());
        }

        public DataTable ExecuteDataTable()
        {
            DataTable table = new DataTable();
            // The using block disposes the reader once Load has read every row, so nothing stays
            // open after the call.
            using (IDataReader reader = Inner.ExecuteReader())
            {
                table.Load(reader);
            }
            return table;
        }

        public object ExecuteScalar()
        {
            return Inner.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }
    }
}
