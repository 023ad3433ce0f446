/*
 * xUnit tests that run LoadDataSet methods and the where-clause helpers through SqlServerStandIn,
 * which the constructor registers under SQLServer before each test. DatabaseFactory.Create must
 * therefore find a SolreraDataAccess section pointing at a database that holds the expected rows.
 */
namespace Tests
{
    using SoldeVex.PriveBex.Data.Access;
    using SoldeVex.PriveBex.Data.Element;
    using SoldeVex.PriveBex.Extensions.Data.Element.FILO;
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    public class LoadDataSetTests
    {
        private readonly LoadDataSet load = LoadDataSet.Instance;

        public LoadDataSetTests()
        {
            System.Data.Common.DbProviderFactories.RegisterFactory("SQLServer", Stubs.SqlServerStandIn.Instance);
        }

        [Fact]
        public void DocNoRangeGivesAllOrFilteredRanges()
        {
            // An empty filter is expected to return all three ranges, and a CompanyID filter
            // exactly one.
            Assert.Equal(3, load.PDSDOCNORANGE("").Count);
            Assert.Equal("C02", Assert.Single(load.PDSDOCNORANGE("CompanyID=C02"))["CompanyID"]);
        }

        [Fact]
        public void AccCompGivesCompanyAccountsWithDisplay()
        {
            List<Dictionary<string, object>> rows = load.PDSACCCOMP("CompanyID=C01");
            Assert.Equal(2, rows.Count);
            Assert.All(rows, row => Assert.Equal("C01", row["CompanyID"]));
            Assert.Contains(rows, row => "4000 - Sales".Equals(row["Display"]));
        }

        [Fact]
        public void DocRefGivesFilteredReferences()
        {
            Assert.Equal("PO-001", Assert.Single(load.PDSDOCREF("CompanyID=C01;DocType=PO"))["DocRef"]);
        }

        [Theory]
        [InlineData("PDSCMBSLOGDOCSTATUS", "LOG")]
        [InlineData("PDSCMBSPURCHASEDOCSTATUS", "PUR")]
        [InlineData("PDSCMBSSALESDOCSTATUS", "SAL")]
        public void DocStatusGivesModuleRowsOfCompanyAndSite(string job, string module)
        {
            // These methods are called by name through reflection, and here the argument is a
            // company and a site separated by a comma rather than Column=Value pairs.
            IEnumerable<Dictionary<string, object>> rows = (IEnumerable<Dictionary<string, object>>)typeof(LoadDataSet).GetMethod(job).Invoke(load, new object[] { "C01,S01" });
            Assert.NotEmpty(rows);
            // Joining module, company and site lets one comparison check all three; for example,
            // PUR, C01 and S01 give PURC01S01.
            Assert.All(rows, row => Assert.Equal(module + "C01S01", "" + row["Module"] + row["CompanyID"] + row["SiteCode"]));
        }

        [Fact]
        public void WhereClauseTakesPairsAsParameters()
        {
            IDatabase database = DatabaseFactory.Create();
            DbParameter[] parameters = new DbParameter[0];
            // Bad has no '=' and is dropped, and Ref=a=b splits at its first '=', so two clauses
            // remain, named @p0 and @p1.
            string where = database.ConstructSQLQueryWhereClause(DictionaryData.Instance.GetWhereClauseByString("CompanyID=C01;Bad;Ref=a=b"), ref parameters);
            Assert.Equal(" WHERE CompanyID = @p0 AND Ref = @p1", where);
            Assert.Equal(new object[] { "C01", "a=b" }, parameters.Select(p => p.Value));
            Assert.Equal("@p1", parameters[1].ParameterName);
            DbParameter[] none = new DbParameter[0];
            // An empty string yields no clauses, an empty WHERE string and an array that stays
            // empty.
            Assert.Equal("", database.ConstructSQLQueryWhereClause(DictionaryData.Instance.GetWhereClauseByString(""), ref none));
            Assert.Empty(none);
        }

        [Fact]
        public void RefusedQuerySetsErrorTextWithoutRows()
        {
            string errorText = string.Empty;
            Assert.Empty(DatabaseFactory.Create().GetDataDictionaryByQuery("SELECT * FROM NoSuchTable", ref errorText));
            // The expected text is lower case because the provider runs on PostgreSQL, which folds
            // unquoted names to lower case in its error message; the failure comes back as text,
            // not an exception.
            Assert.Contains("nosuchtable", errorText);
        }
    }
}
