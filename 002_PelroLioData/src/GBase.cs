namespace PelroLio.Data
{
    /// <summary>
    /// Base of the wrappers: the data source they work on and the ADO.NET object they wrap.
    /// </summary>
    public abstract class GBase
    {
        protected GDataSource myDataSource;
        protected object myInner;

        public GDataSource DataSource
        {
            get { return myDataSource; }
        }
    }
}
