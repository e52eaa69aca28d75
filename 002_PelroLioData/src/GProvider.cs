using System;
using System.Data.Common;
using System.Reflection;
using System.Xml;

namespace PelroLio.Data
{
    /// <summary>
    /// The ADO.NET provider that config.xml names for a data source.
    /// </summary>
    public class GProvider : GBase
    {
        public DbProviderFactory Inner
        {
            get { return (DbProviderFactory)myInner; }
            set { myInner = value; }
        }

        /// <summary>
        /// Reads the DataProviderId of the data source, then loads the factory class that its
        /// /PelroLio/DataProviders/DataProvider node names by Type and Assembly.
        /// </summary>
        public static GProvider NewProvider(XmlNode configNode, string dataSource)
        {
            XmlNode source = configNode.SelectSingleNode("/PelroLio/DataSources/DataSource[@DataSourceId='" + dataSource + "']");
            string providerId = source.Attributes["DataProviderId"].InnerText;
            XmlNode node = configNode.SelectSingleNode("/PelroLio/DataProviders/DataProvider[@DataProviderId='" + providerId + "']");
            Type type = GDataSource.CreateType(node.Attributes["Type"].InnerText, node.Attributes["Assembly"].InnerText);
            GProvider provider = new GProvider();
            provider.Inner = (DbProviderFactory)type.GetField("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return provider;
        }
    }
}
