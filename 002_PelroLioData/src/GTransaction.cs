/*
 * Wraps an IDbTransaction started on the data source's connection and stored in the inherited
 * inner slot. Begin must run before Commit or Rollback, which act on whichever transaction the
 * latest Begin stored.
 */
using System.Data;

namespace PelroLio.Data
{
    /// <summary>
    /// 事务对象
    /// </summary>
    public class GTransaction : GBase
    {
        public GTransaction(GDataSource dataSource)
        {
            this.myDataSource = dataSource;
        }

        public GConnection Connection
        {
            get
            {
                return DataSource.Connection;
            }
        }

        public IDbTransaction Inner
        {
            get { return (IDbTransaction)myInner; }
            set { myInner = value; }
        }

        public void Begin()
        {
            // Starts the transaction on the connection's Inner object; ADO.NET needs that
            // connection open for BeginTransaction to succeed.
            Inner = DataSource.Connection.Inner.BeginTransaction();
        }

        public void Begin(IsolationLevel il)
        {
            Inner = DataSource.Connection.Inner.BeginTransaction(il);
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }
}
