/*
 * Gives business classes one GDataSource from which they build commands, stored-procedure
 * commands, parameters, adapters and builders, plus helpers that run SQL text in one call. Each
 * Execute helper builds a fresh GCommand, so no command state carries over between calls, and the
 * data source is the only shared state. Close and Dispose both close that data source, which
 * affects every other holder of the same instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace PelroLio.Data
{
    /// <summary>
    /// 业务类抽象，非线程安全
    /// </summary>
    public abstract class GBusiness : System.IDisposable
    {
        private GDataSource myDataSource;

        /// <summary>
        /// Writes connStr onto the passed data source itself, so every other holder of that same
        /// GDataSource instance sees the new connection string.
        /// </summary>
        public GBusiness(GDataSource dataSource,string connStr)
        {
            myDataSource = dataSource;
            myDataSource.ConnectionString = connStr;
        }

        public GBusiness(GDataSource dataSource)
        {
            myDataSource = dataSource;
        }

        /// <summary>
        /// Leaves the data source null, so DataSource must be assigned first: NewParameter,
        /// NewAdapter, NewBuilder and Close call into it directly.
        /// </summary>
        public GBusiness()
        {
        }

        #region Command
        public GCommand NewCommand(string cmdText)
        {
            return new GCommand(myDataSource, cmdText);
        }

        public GCommand NewCommand()
        {
            return new GCommand(myDataSource);
        }

        /// <summary>
        /// Same as NewCommand except CommandType is StoredProcedure, so the command text is taken
        /// as a procedure name.
        /// </summary>
        public GCommand NewSP()
        {
            GCommand cmd = NewCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            return cmd;
        }

        public GCommand NewSP(string cmdText)
        {
            GCommand cmd = NewCommand(cmdText);
            cmd.CommandType = CommandType.StoredProcedure;
            return cmd;
        }
        #endregion

        #region ExecuteReader
        /// <summary>
        /// The GCommand is not kept; the reader is the only thing handed back.
        /// </summary>
        public GReader ExecuteReader(string cmdText)
        {
            return NewCommand(cmdText).ExecuteReader();
        }

        public GReader ExecuteReaderSP(string cmdText)
        {
            return NewSP(cmdText).ExecuteReader();
        }
        #endregion

        #region DataTable

        public DataTable ExecuteDataTable(string cmdText)
        {
            return NewCommand(cmdText).ExecuteDataTable();
        }

        public DataTable ExecuteDataTableSP(string cmdText)
        {
            return NewSP(cmdText).ExecuteDataTable();
        }
        #endregion

        public object ExecuteScalar(string cmdText)
        {
            return NewCommand(cmdText).ExecuteScalar();
        }

        public object ExecuteNonQuery(string cmdText)
        {
            return NewCommand(cmdText).ExecuteNonQuery();
        }

        #region Parameter
        public GParameter NewParameter()
        {
            return myDataSource.NewParameter();
        }

        public GParameter NewParameter(string paramName, DbType ColType)
        {
            return myDataSource.NewParameter(paramName, ColType);
        }

        public GParameter NewParameter(string paramName, DbType ColType, object val)
        {
            return myDataSource.NewParameter(paramName, ColType, val);
        }

        public GParameter NewParameter(string paramName, string SourceColumn, DbType ColType)
        {
            return myDataSource.NewParameter(paramName, SourceColumn, ColType);
        }
        #endregion

        #region Adapter
        public GAdapter NewAdapter(string cmdText)
        {
            return myDataSource.NewAdapter(cmdText);
        }

        public GAdapter NewAdapter()
        {
            return myDataSource.NewAdapter();
        }

        public GBuilder NewBuilder(GAdapter adapter)
        {
            return myDataSource.NewBuilder(adapter);
        }
        #endregion

        public void Close()
        {
            myDataSource.Close();
        }

        #region Property
        public GDataSource DataSource
        {
            get { return myDataSource; }
            // Replacing the data source redirects all later commands, parameters and adapters, and
            // Close then closes the new one.
            set { myDataSource = value; }
        }
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Dispose only calls Close, so a using block around a business object closes its data
        /// source on exit.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
