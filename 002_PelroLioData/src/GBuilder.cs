using System.Data.Common;

namespace PelroLio.Data
{
    /// <summary>
    /// The provider's command builder on an adapter, so that its Update writes changed rows back.
    /// </summary>
    public class GBuilder : GBase
    {
        public GBuilder(GDataSource dataSource, GAdapter adapter)
        {
            this.myDataSource = dataSource;
            Inner = dataSource.Provider.Inner.CreateCommandBuilder();
            Inner.DataAdapter = adapter.Inner;
        }

        public DbCommandBuilder Inner
        {
            get { return (DbCommandBuilder)myInner; }
            set { myInner = value; }
        }
    }
}
