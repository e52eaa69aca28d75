/*
 * Integration tests of PelroLio.Data against a live MariaDB reached through config.xml. Each test
 * opens a source on its own table, which is dropped and recreated first so that runs repeat with
 * fresh AUTO_INCREMENT ids. Count reads through a second source on a separate connection, so it
 * sees only committed rows. The cases cover plain SQL, stored procedures, error capture,
 * identities, parameters, adapter updates, transactions and a GBusiness subclass.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using PelroLio.Data;
using Xunit;

/// <summary>PelroLio.Data's jobs on the MariaDB that setup.sh starts, through config.xml.</summary>
public class DataSourceTests
{
    /// <summary>
    /// Sale only passes its arguments to GBusiness, so that the test can build one and call its
    /// methods.
    /// </summary>
    private class Sale : GBusiness
    {
        public Sale(GDataSource dataSource, string connStr) : base(dataSource, connStr) { }
    }

    /// <summary>config.xml, with a second source "ZERO" like DEFAULT but of yzDbType 0.</summary>
    private static XmlDocument Config()
    {
        XmlDocument config = new XmlDocument();
        config.Load(Path.Combine(AppContext.BaseDirectory, "config.xml"));
        // The deep clone keeps every attribute of DEFAULT. Only the id and yzDbType change, so the
        // two sources differ only in how getIdentity behaves.
        XmlElement zero = (XmlElement)config.SelectSingleNode("//DataSource[@DataSourceId='DEFAULT']").CloneNode(true);
        zero.SetAttribute("DataSourceId", "ZERO");
        zero.SetAttribute("yzDbType", "0");
        config.SelectSingleNode("//DataSources").AppendChild(zero);
        return config;
    }

    /// <summary>An open source on a new empty table t_name (ID, Name).</summary>
    private static GDataSource Open(string table)
    {
        GDataSource ds = new GDataSource(Config());
        ds.Open();
        // Dropping first clears rows from earlier runs and resets AUTO_INCREMENT, so the first ids
        // are 1, 2, 3.
        ds.ExecuteNonQuery("DROP TABLE IF EXISTS " + table);
        ds.ExecuteNonQuery("CREATE TABLE " + table + " (ID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50))");
        return ds;
    }

    private static int Count(string table)
    {
        // A separate source means a separate connection, which does not see rows from an
        // uncommitted transaction on the test's source.
        GDataSource other = new GDataSource(Config());
        other.Open();
        int count = Convert.ToInt32(other.ExecuteScalar("SELECT COUNT(*) FROM " + table));
        other.Close();
        return count;
    }

    [Fact]
    public void OpensSourcesFromConfig()
    {
        GDataSource ds = new GDataSource(Config());
        Assert.Equal(ConnectionState.Closed, ds.State);
        ds.Open();
        Assert.Equal(ConnectionState.Open, ds.State);
        ds.Close();
        Assert.Equal(ConnectionState.Closed, ds.State);

        // The third argument replaces the configured connection string, and ConnectionString
        // returns the new one.
        GDataSource custom = new GDataSource(Config(), "DEFAULT", ds.DefConnStr + ";Connection Timeout=7");
        Assert.EndsWith("Timeout=7", custom.ConnectionString);
        custom.Open();
        Assert.Equal(ConnectionState.Open, custom.State);
        custom.Close();
    }

    [Fact]
    public void RunsSql()
    {
        GDataSource ds = Open("t_sql");
        Assert.Equal(2, ds.ExecuteNonQuery("INSERT INTO t_sql (Name) VALUES ('a'), ('b')"));
        // COUNT(*) comes back as a 64-bit value, hence 2L rather than 2.
        Assert.Equal(2L, ds.ExecuteScalar("SELECT COUNT(*) FROM t_sql"));
        GReader reader = ds.ExecuteReader("SELECT Name FROM t_sql ORDER BY ID");
        Assert.True(reader.Read());
        Assert.Equal("a", reader["Name"]);
        reader.Close();
        DataTable table = ds.ExecuteDataTable("SELECT Name FROM t_sql ORDER BY ID");
        Assert.Equal("b", table.Rows[1]["Name"]);
        ds.Close();
    }

    [Fact]
    public void RunsStoredProcedures()
    {
        GDataSource ds = Open("t_sp");
        ds.ExecuteNonQuery("INSERT INTO t_sp (Name) VALUES ('a'), ('b')");
        ds.ExecuteNonQuery("DROP PROCEDURE IF EXISTS p_names");
        ds.ExecuteNonQuery("CREATE PROCEDURE p_names() SELECT Name FROM t_sp ORDER BY ID");
        // The SP variants take only the procedure's name.
        GReader reader = ds.ExecuteReaderSP("p_names");
        Assert.True(reader.Read());
        Assert.Equal("a", reader["Name"]);
        reader.Close();
        Assert.Equal(2, ds.ExecuteDataTableSP("p_names").Rows.Count);
        ds.Close();
    }

    [Fact]
    public void ExecuteNonQueryExReportsTheServersError()
    {
        GDataSource ds = Open("t_ex");
        Assert.True(ds.ExecuteNonQueryEx("INSERT INTO t_ex (Name) VALUES ('a')"));
        // A successful call leaves lastDataError null. A failing one returns false instead of
        // throwing and keeps the server's message, which names the missing table.
        Assert.Null(ds.lastDataError);
        Assert.False(ds.ExecuteNonQueryEx("INSERT INTO t_missing (Name) VALUES ('a')"));
        Assert.Contains("t_missing", ds.lastDataError);
        ds.Close();
    }

    [Fact]
    public void GetsTheLastIdentity()
    {
        GDataSource ds = Open("t_id");
        // On the empty table getIdentity gives -1. After rows 1 and 2, and then 3, it gives 3.
        Assert.Equal(-1, ds.getIdentity("t_id"));
        ds.ExecuteNonQuery("INSERT INTO t_id (Name) VALUES ('a'), ('b')");
        ds.ExecuteNonQuery("INSERT INTO t_id (Name) VALUES ('c')");
        Assert.Equal(3, ds.getIdentity("t_id"));
        ds.Close();

        GDataSource zero = new GDataSource(Config(), "ZERO");
        zero.Open();
        zero.ExecuteNonQuery("INSERT INTO t_id (Name) VALUES ('d')");
        ds.Open();
        ds.ExecuteNonQuery("INSERT INTO t_id (Name) VALUES ('another session')");
        // ZERO's session inserted row 4, and then the DEFAULT session inserted row 5. With
        // yzDbType 0 the test requires getIdentity to give 4, this session's own insert, and not
        // the table's highest id.
        Assert.Equal(4, zero.getIdentity("t_id"));
        zero.Close();
        ds.Close();
    }

    [Fact]
    public void PassesParameters()
    {
        GDataSource ds = Open("t_param");
        GCommand insert = ds.NewCommand("INSERT INTO t_param (Name) VALUES (@Name)");
        // The apostrophe travels as a bound value and never becomes part of the SQL text, and the
        // count confirms the stored text matches.
        insert.Inner.Parameters.Add(ds.NewParameter("@Name", DbType.String, "it's").Inner);
        insert.ExecuteNonQuery();
        GCommand select = ds.NewCommand("SELECT COUNT(*) FROM t_param WHERE Name = @Name");
        select.Inner.Parameters.Add(ds.NewParameter("@Name", DbType.String, "it's").Inner);
        Assert.Equal(1L, select.ExecuteScalar());
        ds.Close();
    }

    [Fact]
    public void AdapterAndBuilderWriteChangesBack()
    {
        GDataSource ds = Open("t_adapter");
        ds.ExecuteNonQuery("INSERT INTO t_adapter (Name) VALUES ('a'), ('b')");
        GAdapter adapter = ds.NewAdapter("SELECT ID, Name FROM t_adapter ORDER BY ID");
        // The builder is not kept: attaching it to the adapter is all Update needs to get INSERT,
        // UPDATE and DELETE commands.
        ds.NewBuilder(adapter);
        DataTable table = new DataTable();
        adapter.Inner.Fill(table);
        table.Rows[0]["Name"] = "changed";
        table.Rows[1].Delete();
        // A null ID lets AUTO_INCREMENT assign 3. After Update, row 1 holds "changed", row 2 is
        // deleted and row 3 is "added", so ordering by ID gives the expected pair.
        table.Rows.Add(null, "added");
        adapter.Inner.Update(table);
        DataTable back = ds.ExecuteDataTable("SELECT Name FROM t_adapter ORDER BY ID");
        Assert.Equal(new object[] { "changed", "added" }, new[] { back.Rows[0]["Name"], back.Rows[1]["Name"] });
        ds.Close();
    }

    [Fact]
    public void TransactionsCommitAndRollBack()
    {
        GDataSource ds = Open("t_tx");
        ds.BeginTransaction();
        ds.ExecuteNonQuery("INSERT INTO t_tx (Name) VALUES ('rolled back')");
        ds.Rollback();
        Assert.Equal(0, Count("t_tx"));

        // Counting from another connection gives 0 before the commit and 1 after it.
        ds.Connection.BeginTransaction();
        ds.ExecuteNonQuery("INSERT INTO t_tx (Name) VALUES ('committed')");
        Assert.Equal(0, Count("t_tx"));
        ds.Connection.Commit();
        Assert.Equal(1, Count("t_tx"));

        GTransaction transaction = ds.BeginTransaction();
        ds.ExecuteNonQuery("INSERT INTO t_tx (Name) VALUES ('rolled back')");
        transaction.Rollback();
        // This command is built after the rollback. It skips the finished transaction and its row
        // is kept, so the table holds "committed" and "outside": 2 rows.
        ds.ExecuteNonQuery("INSERT INTO t_tx (Name) VALUES ('outside')");
        Assert.Equal(2, Count("t_tx"));
        ds.Close();
    }

    [Fact]
    public void BusinessClassRunsOnTheSharedSource()
    {
        GDataSource ds = Open("t_business");
        ds.Close();
        string connStr = ds.DefConnStr + ";Connection Timeout=7";
        // The test requires the Sale constructor to set ds's connection string and disposing it to
        // leave ds closed.
        using (Sale sale = new Sale(ds, connStr))
        {
            Assert.Equal(connStr, ds.ConnectionString);
            ds.Open();
            sale.ExecuteNonQuery("INSERT INTO t_business (Name) VALUES ('a')");
            Assert.Equal(1L, sale.ExecuteScalar("SELECT COUNT(*) FROM t_business"));
            Assert.Equal("a", sale.ExecuteDataTable("SELECT Name FROM t_business").Rows[0]["Name"]);
        }
        Assert.Equal(ConnectionState.Closed, ds.State);
    }
}
