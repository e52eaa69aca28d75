/*
 * Wraps a provider connection using the source's default connection string or a given one. It also
 * keeps the last transaction begun on it, which GCommand reads when it is built so that new
 * commands join a pending transaction.
 */
using System.Data;

namespace PelroLio.Data
{
    /// <summary>
    /// 连接对象
    /// </summary>
    public class GConnection : GBase
    {
        /// <summary>
        /// Replaced by each BeginTransaction and never cleared. Commit and Rollback leave it set,
        /// and GCommand tells a finished transaction by its null Connection.
        /// </summary>
        private GTransaction myTransaction;

        public GConnection(GDataSource dataSource) : this(dataSource, dataSource.DefConnStr)
        {
        }

        public GConnection(GDataSource dataSource, string connStr)
        {
            this.myDataSource = dataSource;
            Inner = dataSource.Provider.Inner.CreateConnection();
            Inner.ConnectionString = connStr;
        }

        public IDbConnection Inner
        {
            get { return (IDbConnection)myInner; }
            set { myInner = value; }
        }

        public GTransaction Transaction
        {
            get { return myTransaction; }
            set { myTransaction = value; }
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        /// <summary>
        /// Starts a transaction on this connection and keeps it as Transaction.
        /// </summary>
        public GTransaction BeginTransaction()
        {
            myTransaction = new GTransaction(DataSource);
            myTransaction.Inner = Inner.BeginTransaction();
            return myTransaction;
        }

        /// <summary>
        /// Needs an earlier BeginTransaction. Before one, myTransaction is null and this throws a
        /// NullReferenceException; Rollback does the same.
        /// </summary>
        public void Commit()
        {
            myTransaction.Commit();
        }

        public void Rollback()
        {
            myTransaction.Rollback();
        }
    }
}
