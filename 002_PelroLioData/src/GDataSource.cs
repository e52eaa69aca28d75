using System;
using System.Data;
using System.Xml;
using System.Data.Common;

namespace PelroLio.Data
{
    /// <summary>
    /// Data source object to wrap differences among database.
    /// This class is mandatory, because PelroLio.Data library
    /// is based on layers. Database interaction is confined just in this one.
    /// </summary>
    public class GDataSource
    {
        private string _dataSourceId;
        private string _dataProviderId;
        private string _description;
        private string _paramPrefix;
        private string _customInfo;
        protected string _defConnStr;

        private GProvider _provider;
        private GConnection _conn;

        /// <summary>
        /// Written only by ExecuteNonQueryEx.
        /// </summary>
        public String lastDataError;
        /// <summary>
        /// Defaults to 0 and is overwritten from yzDbType by the config constructors.
        /// </summary>
        public int locdbType = 0;

        /// <summary>
        /// This constructor leaves _provider and _conn null. Open, Close, State, Commit, Rollback
        /// and Transaction then throw until Connection is assigned.
        /// </summary>
        public GDataSource()
        { 
        }

        /// <summary>
        /// Returning a new instance of GDataSource according to configNode information.
        /// </summary>        
        /// <param name="configNode">The XmlNode containing PelroLio's config.</param>        
        /// <param name="dataSource">The DataSourceId of the PelroLio/DataSources/DataSource node in the config.xml file.</param>
        public GDataSource(XmlNode configNode, string dataSource)
        {
            // The XPath is absolute, so it searches from the document root whatever node
            // configNode is. If no DataSource has a matching DataSourceId, node is null and the
            // next line throws NullReferenceException.
            XmlNode node = configNode.SelectSingleNode("/PelroLio/DataSources/DataSource[@DataSourceId='" + dataSource + "']");
            XmlAttributeCollection ac = node.Attributes;
            // The attributes are read before GConnection is given this instance, so the fields
            // already hold their config values when it is built.
            SetAttribs(ac);
            // The provider is looked up with the same configNode and DataSourceId as the
            // attributes above.
            _provider = GProvider.NewProvider(configNode, dataSource);
            // Each GDataSource owns one connection here. NewConnection creates separate ones that
            // this instance does not track.
            _conn = new GConnection(this);
            
        }

       /// <summary>
        /// Returning a new GDataSource instance with "DEFAULT" DataSourceId.
       /// </summary>       
       /// <param name="configNode">The XmlNode containing PelroLio's config.</param>        
        public GDataSource(XmlNode configNode) : this(configNode, "DEFAULT") { }	

        /// <summary>
        /// Returning a new instance of GDataSource according to configNode and connStr.
        /// </summary>
        /// <param name="configNode">XmlNode containing PelroLio's config</param>
        /// <param name="dataSource">The DataSourceId of the PelroLio/DataSources/DataSource node in the config.xml file.</param>
        /// <param name="connStr">The ConnectionString to overload the default setting in the config file.</param>
        public GDataSource(XmlNode configNode, string dataSource, string connStr) : 
            this(configNode,dataSource)
        {
             // This runs after the chained constructor has created the connection, so it replaces
             // whatever connection string that produced. If the connection or its Inner is null,
             // the value is dropped.
             ConnectionString = connStr;
        }

        private void SetAttribs(XmlAttributeCollection ac)
        {
            // DataSourceId, DataProviderId, Description, ParamPrefix and DefConnStr may each be
            // null if their attribute is absent.
            _dataSourceId = InnerText(ac, "DataSourceId", false);
            _dataProviderId = InnerText(ac, "DataProviderId", false);
            _description = InnerText(ac, "Description", false);
            _paramPrefix = InnerText(ac, "ParamPrefix", false);
            _defConnStr = InnerText(ac, "DefConnStr", false);
            // Convert.ToInt32(null) returns 0, so a missing yzDbType attribute selects the case 0
            // query in getIdentity. Non-numeric text throws FormatException.
            locdbType = Convert.ToInt32(InnerText(ac, "yzDbType", false));
        }

        /// <summary>
        /// Returns values of xml nodes
        /// </summary>
        /// <param name="ac"></param>
        /// <param name="attrib"></param>
        /// <param name="bThrow"></param>
        /// <returns></returns>
        private static string InnerText(XmlAttributeCollection ac, string attrib, bool bThrow)
        {            
                // If the attribute isn't present an exception will be thrown
                try
                {
                    // The indexer returns null for a missing attribute, so a missing one shows up
                    // here as NullReferenceException.
                    return ac[attrib].InnerText;
                }
                catch (Exception ex)
                {
                    // Every caller here passes false, so missing attributes become null rather
                    // than errors.
                    if (bThrow) throw ex;
                    return null;
                }            
        }

        /// <summary>
        /// Begins a database transaction
        /// </summary>
        /// <returns>A new transaction</returns>
        public GTransaction BeginTransaction()
        {
            // Goes through the Connection property, which returns the same _conn used by Commit
            // and Rollback.
            return Connection.BeginTransaction();
        }

        /// <summary>
        /// Commits the database transaction.
        /// </summary>
        public void Commit()
        {
            _conn.Commit();
        }

        /// <summary>
        /// Rolls back a transaction from a pending state.
        /// </summary>        
        public void Rollback()
        {
            _conn.Rollback();
        }

        /// <summary>
        /// Create a type
        /// </summary>
        /// <param name="type">string type</param>
        /// <param name="assembly">string assebly</param>
        /// <returns></returns>
        internal static Type CreateType(string type, string assembly)
        {
            // This builds an assembly-qualified name, "type,assembly". This Type.GetType overload
            // returns null instead of throwing when the type cannot be loaded.
            return Type.GetType(string.Format("{0},{1}", type, assembly));
        }

///#####PROPERTIES#######
       /// <summary>
       /// DataSourceId in the config.xml file.
       /// </summary>
        public string DataSourceId
        {
            get
            {
                return _dataSourceId;
            }
        }

        /// <summary>
        /// DataProvider
        /// </summary>
        public string DataProviderId
        {
            get
            {
                return _dataProviderId;
            }
        }

        /// <summary>
        /// Gets Description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Gets Parameter Prefix
        /// </summary>
        public string ParamPrefix
        {
            get
            {
                return _paramPrefix;
            }
        }

        /// <summary>
        /// Gets Custom information string
        /// </summary>
        public string CustomInfo
        {
            get
            {
                return _customInfo;
            }
        }

        /// <summary>
        /// Gets default Connection String 
        /// </summary>
        public string DefConnStr
        {
            get
            {
                return _defConnStr;
            }
        }

        /// <summary>
        /// ADO .Net Provider
        /// </summary>
        public GProvider Provider
        {
            get
            {
                return _provider;
            }
            set
            {
                _provider = value;
            }
        }

        /// <summary>
        /// Connection
        /// </summary>
        public GConnection Connection
        {
            get
            {
                return _conn;
            }
            set
            {
                _conn = value;
            }
        }

        /// <summary>
        /// Transaction
        /// </summary>
        public GTransaction Transaction
        {
            get
            {
                // Reads through _conn, so it throws if no connection has been set.
                return _conn.Transaction;
            }
            set
            {
                _conn.Transaction = value;
            }
        }


        public string ConnectionString
        {
            get
            {
                // Returns null rather than throwing when there is no connection or no inner
                // connection.
                return (!(_conn == null || _conn.Inner == null)) ? _conn.Inner.ConnectionString : null;
            }
            set
            {
                // With no connection or inner connection the value is ignored, not stored for
                // later.
                if (!(_conn == null || _conn.Inner == null)) _conn.Inner.ConnectionString = value;
            }
        }

        /// <summary>
        /// Opens up a connection
        /// </summary>
        public void Open()
        {
            this._conn.Open();
        }

        /// <summary>
        /// Closes connection
        /// </summary>
        public void Close()
        {
            this._conn.Close();
        }

        public System.Data.ConnectionState State
        {
            get
            {
                return this._conn.State;
            }
        }

        /// <summary>
        /// Returns a new GCommand with just the CommandText set
        /// </summary>
        /// <param name="cmdText">string command</param>
        /// <returns></returns>
        public GCommand NewCommand(string cmdText)
        {
            return new GCommand(this, cmdText);
        }

        /// <summary>
        /// Returns a new GCommand with nothing initialized
        /// </summary>
        /// <returns></returns>
        public GCommand NewCommand()
        {
            return new GCommand(this);
        }

        /// <summary>
        /// Returns a new GCommand with just the Connection, and CommandType set to StoredProcedure
        /// </summary>
        /// <returns></returns>
        public GCommand NewSP()
        {
            GCommand myCmd = NewCommand();
            // CommandType is set after construction, so any CommandType given by the GCommand
            // constructor is overridden.
            myCmd.CommandType = CommandType.StoredProcedure;
            return myCmd;
        }

        /// <summary>
        /// Returns a new GCommand with just the Connection, CommandText, and CommandType set to StoredProcedure
        /// </summary>
        public GCommand NewSP(string StrCommand)
        {
            GCommand myCmd = NewCommand(StrCommand);
            // Same as NewSP(): the text is treated as a procedure name, not SQL.
            myCmd.CommandType = CommandType.StoredProcedure;
            return myCmd;
        }
///######EXECUTION######
        /// <summary>
        /// Execute the command represented by cmdText, creating a Command object, and returns a GReader object for the side effect.
        /// </summary>
        /// <param name="cmdText">The command text of the command you want a reader of.</param>
        /// <returns></returns>
        public GReader ExecuteReader(string cmdText)
        {
            return this.NewCommand(cmdText).ExecuteReader();
        }
        /// <summary>
        /// Returns identity column for last saved record
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public int getIdentity(string strTableName)
        {
            int identity = 0;
            string cmdText = "";

            // locdbType comes from the yzDbType attribute. For any value other than 0, 1, 2 or 4,
            // cmdText stays empty and that empty text is what gets executed.
            switch (locdbType)
            {
                case 0:
                    // @@identity is the last identity this connection made, so another session's
                    // insert into the same table does not change it.
                    cmdText = "Select @@identity as id_ultimo_record_inserito";
                    break;
                case 1:
                    // "FROM table" gives one row per table row, each carrying the same identity
                    // value. Only the first row is read. On an empty table Read is false, and -1
                    // comes back even if a row was inserted elsewhere.
                    cmdText = "Select @@identity as id_ultimo_record_inserito from " + strTableName;
                    break;
                case 2:
                    cmdText = "Select @@identity as id_ultimo_record_inserito from " + strTableName;
                    break;
                case 4:
                    cmdText = "select LAST_INSERT_ID() as id_ultimo_record_inserito FROM " + strTableName;
                    break;
            }

            GReader reader = NewCommand(cmdText).ExecuteReader();
                
            // int.Parse works on the text form, so a decimal or long identity such as 42 parses to
            // 42. A DBNull value becomes an empty string and throws FormatException. Anything
            // outside the Int32 range throws OverflowException.
            try
            {
                if (reader.Read()) identity = int.Parse(reader["id_ultimo_record_inserito"].ToString());
                else identity = -1;
            }
            finally
            {
                // Closed even when the parse throws, so the reader does not stay on the connection.
                reader.Close();
            }

            return identity;

        }

        /// <summary>
        /// Execute the stored procedure named by cmdText, create a Command object, and return a GReader object for the side effect.
        /// </summary>
        /// <param name="cmdText">The name of the stored procedure.</param>
        public GReader ExecuteReaderSP(string cmdText)
        {
            // cmdText is a stored procedure name here, not a statement.
            return this.NewSP(cmdText).ExecuteReader();
        }

        /// <summary>
        /// Execute the command represented by cmdText, creating a Command object, and returns a DataTable filled with the data of the command.
        /// </summary>
        /// <param name="cmdText">The command text of the command you want a data table of.</param>
        public DataTable ExecuteDataTable(string cmdText)
        {
            return this.NewCommand(cmdText).ExecuteDataTable();
        }

        /// <summary>
        /// Execute the stored procedure named by cmdText, create a Command object, and return a DataTable object, filled with the data.
        /// </summary>
        /// <param name="cmdText">The name of the stored procedure.</param>
        public DataTable ExecuteDataTableSP(string cmdText)
        {
            // cmdText is a stored procedure name here, not a statement.
            return this.NewSP(cmdText).ExecuteDataTable();
        }

        /// <summary>
        /// Execute the command represented by cmdText and return the first resulting rowset's first column on the first row.
        /// </summary>
        /// <param name="cmdText">The command text of the command you want a reader of.</param>
        public object ExecuteScalar(string cmdText)
        {
            return this.NewCommand(cmdText).ExecuteScalar();
        }

        /// <summary>
        /// Executes the command represented by cmdText
        /// </summary>
        /// <param name="cmdText">The command text of the command you want execute</param>
        public object ExecuteNonQuery(string cmdText)
        {
            return this.NewCommand(cmdText).ExecuteNonQuery();
        }

        /// <summary>
        /// This catches every exception and returns false, keeping only the message in
        /// lastDataError. A later success does not clear it, so it holds the most recent failure.
        /// </summary>
        public bool ExecuteNonQueryEx(string cmdText)
        {
            try
            {
                // The affected-row count is discarded; only success or failure is reported.
                this.NewCommand(cmdText).ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                lastDataError = ex.Message;
                return false;
            }
        }

///#####GPARAMETER#######
        /// <summary>
        /// Returns a blank gParameter object.
        /// </summary>
        /// <returns></returns>
        public GParameter NewParameter()
        {
            return new GParameter(this);
        }

        /// <summary>
        /// Parameter default
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="ColType"></param>
        /// <returns></returns>
        public GParameter NewParameter(string paramName, DbType ColType)
        {
             return new GParameter(this, paramName, ColType);
        }

        /// <summary>
        /// Parameter default with value
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="ColType"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public GParameter NewParameter(string paramName, DbType ColType, object val)
        {
            return new GParameter(this, paramName, ColType, val);
        }

        /// <summary>
        /// Parameter
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="SourceColumn"></param>
        /// <param name="ColType"></param>
        /// <returns></returns>
        public GParameter NewParameter(string paramName, string SourceColumn, DbType ColType)
        {
            return new GParameter(this, paramName, SourceColumn, ColType);
        }

///#####GCONNECTION#######
        /// <summary>
        /// Creates a new GConnection object but doesn't connect to the database.
        /// </summary>
        /// <returns>Returns a new GConnection = new GConnection(this).</returns>
        public GConnection NewConnection()
        {
            return new GConnection(this);
        }

        /// <summary>
        /// Creates a new GConnection object with the ConnectionString passed as connStr, but doesn't connect to the database.
        /// </summary>
        /// <param name="connStr">The line that specifies the database location, callname, username and password.</param>
        /// <returns>Returns a new GConnection = new GConnection(this, connStr).</returns>
        public GConnection NewConnection(string connStr)
        {
            return new GConnection(this, connStr);
        }
        
///#####GADAPTER#######
        /// <summary>
        /// Returns an GAdapter with SelectCommand.CommandText set to cmdText
        /// </summary>
        /// <param name="cmdText"></param>
        /// <returns>an GAdapter</returns>
        public GAdapter NewAdapter(string cmdText)
        {
            return new GAdapter(this, cmdText);
        }

        /// <summary>
        /// Returns a blank GAdapter
        /// </summary>
        /// <returns>A GAdapter</returns>
        public GAdapter NewAdapter()
        {
            return new GAdapter(this);
        }

//#####GBUILDER#######

        /// <summary>
        /// Creates a new command, its Connection and CommandText properties set Parameters set from the adapter's SelectCommand.
        /// </summary>
        /// <param name="adapter">The GAdapter to process.</param>
        /// <returns>Returns a new GBuilder = new GBuilder(this, adapter).</returns>        
        public GBuilder NewBuilder(GAdapter adapter)
        {
            return new GBuilder(this, adapter);
        }
    }
}
