/*
 * Wraps the provider's DbDataAdapter for a data source. The second constructor also gives it a
 * SELECT command from the source's NewCommand, which is the command a GBuilder works from.
 */
using System.Data.Common;

namespace PelroLio.Data
{
    /// <summary>
    /// 适配器对象
    /// </summary>
    public class GAdapter : GBase
    {
        public GAdapter(GDataSource dataSource)
        {
            this.myDataSource = dataSource;
            Inner = dataSource.Provider.Inner.CreateDataAdapter();
        }

        public GAdapter(GDataSource dataSource, string cmdText) : this(dataSource)
        {
            // GCommand exposes its command as IDbCommand, and SelectCommand needs a DbCommand,
            // hence the cast. The cast fails if the provider's command does not derive from
            // DbCommand.
            Inner.SelectCommand = (DbCommand)dataSource.NewCommand(cmdText).Inner;
        }

        public DbDataAdapter Inner
        {
            get { return (DbDataAdapter)myInner; }
            set { myInner = value; }
        }
    }
}
