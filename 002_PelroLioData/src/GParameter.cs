/*
 * Creates a provider parameter for a data source. The constructors chain, each adding to the
 * previous one: name and DbType, then a value, or instead a source column.
 */
using System.Data;

namespace PelroLio.Data
{
    /// <summary>
    /// 参数对象
    /// </summary>
    public class GParameter : GBase
    {
        public GParameter(GDataSource dataSource)
        {
            this.myDataSource = dataSource;
            Inner = dataSource.Provider.Inner.CreateParameter();
        }

        public GParameter(GDataSource dataSource, string paramName, DbType colType) : this(dataSource)
        {
            Inner.ParameterName = paramName;
            Inner.DbType = colType;
        }

        public GParameter(GDataSource dataSource, string paramName, DbType colType, object val) : this(dataSource, paramName, colType)
        {
            Inner.Value = val;
        }

        /// <summary>
        /// With SourceColumn set, an adapter's Update takes the parameter's value from that column
        /// of each row it writes.
        /// </summary>
        public GParameter(GDataSource dataSource, string paramName, string sourceColumn, DbType colType) : this(dataSource, paramName, colType)
        {
            Inner.SourceColumn = sourceColumn;
        }

        public IDbDataParameter Inner
        {
            get { return (IDbDataParameter)myInner; }
            set { myInner = value; }
        }
    }
}
