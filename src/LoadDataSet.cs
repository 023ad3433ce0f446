/*
 * Runs report queries against the configured database and returns each result row as a dictionary
 * keyed by column name. Three methods take a filter string and turn it into where clauses. They
 * then either append the generated where clause to fixed SQL, or run a stored procedure and filter
 * its rows in memory. The other three take a comma-separated company and site pair and pass them
 * as quoted literals to a status procedure. Each call reads the data access configuration section
 * again and builds its own database objects, and any error text from the data layer is raised as a
 * DataException.
 */
namespace SoldeVex.PriveBex.Extensions.Data.Element.FILO
{
    using SoldeVex.PriveBex.Core.Util;
    using SoldeVex.PriveBex.Data.Access;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Text;


    public class LoadDataSet
    {
        private static LoadDataSet instance = null;
        public static LoadDataSet Instance
        {
            get
            {
                // The instance is created on the first read of Instance, and that same object is
                // returned on every later read.
                if (instance == null)
                    instance = new LoadDataSet();
                return instance;
            }
        }
        #region SD

        /// <summary>
        /// Runs the procedure with no arguments and applies the filter string to the returned rows
        /// in memory rather than in SQL.
        /// </summary>
        public List<Dictionary<string, object>> PDSDOCNORANGE(string _params)
        {
            IDatabase dataAccess = DatabaseFactory.Create();
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            List<WhereClause> clause = new List<WhereClause>();
            clause = SoldeVex.PriveBex.Data.Element.DictionaryData.Instance.GetWhereClauseByString(_params);

            string errText = string.Empty;
            StringBuilder strSQL = new StringBuilder();
            // If the configuration section is missing or of another type, the as cast yields null
            // and the next line throws NullReferenceException.
            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            string date = DateConverter.Instance.DatetimeToDateStrDB8(System.DateTime.Now);

            string strDatabaseType = section.DatabaseType.ToString();
            string strNoLock = " WITH (nolock)";
            if (strDatabaseType != "SQLServer")
            {
                strNoLock = "";
            }

            DbParameter[] DbParameters, outParameters;
            DbParameters = new DbParameter[0];
            outParameters = new DbParameter[0];



            string strSQLFirst = " EXECUTE PDSDOCNORANGE ";
            string strSQLWhereClause = dataAccess.ConstructSQLQueryWhereClause(clause, ref DbParameters);
            //Report
            strSQL.Append(strSQLFirst);




            // The data layer reports failure through errText rather than by throwing, so any
            // non-empty text is turned into a DataException before any filtering happens.
            result = dbAccess.ExecuteToDictionary(DbParameters, ref outParameters, strSQL.ToString(), ref errText);
            if (errText != string.Empty)
                throw new System.Data.DataException(errText);
            // With no clauses every row the procedure returns is passed back unchanged.
            if (clause.Count > 0)
            {
                // A row is kept only if every clause matches, each value must equal the clause
                // value exactly and case-sensitively after Convert.ToString, which turns null and
                // DBNull into "". For example, clauses CompanyID="C1" and SiteCode="S1" keep a
                // C1/S1 row and drop a C1/S2 row. A clause naming a column the procedure does not
                // return makes the dictionary indexer throw KeyNotFoundException.
                result = result.Where(row => clause.All(where => System.Convert.ToString(row[where.Column]) == where.Value)).ToList();
            }
            return result;
        }
        #endregion
        #region FILO PPMP Reporting

        /// <summary>
        /// Lists each company's GlAccount rows with the classification columns from PCMFILOCOAGL,
        /// narrowed in SQL when the filter string yields clauses.
        /// </summary>
        public List<Dictionary<string, object>> PDSACCCOMP(string _params)
        {
            IDatabase dataAccess = DatabaseFactory.Create();
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            List<WhereClause> clause = new List<WhereClause>();
            clause = SoldeVex.PriveBex.Data.Element.DictionaryData.Instance.GetWhereClauseByString(_params);

            string errText = string.Empty;
            StringBuilder strSQL = new StringBuilder();
            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            string date = DateConverter.Instance.DatetimeToDateStrDB8(System.DateTime.Now);

            string strDatabaseType = section.DatabaseType.ToString();
            string strNoLock = " WITH (nolock)";
            if (strDatabaseType != "SQLServer")
            {
                strNoLock = "";
            }

            DbParameter[] DbParameters, outParameters;
            DbParameters = new DbParameter[0];
            outParameters = new DbParameter[0];



            // The join sits inside derived table t so the appended where clause can filter on any
            // output column, including the computed Display; for example, GlAccount "1000" and
            // Description "Cash" give Display "1000 - Cash". The inner join drops
            // PCMFILOACCCOMPANY rows with no matching GlAccount in PCMFILOCOAGL.
            string strSQLFirst = " SELECT  * FROM    ( SELECT    ac.CompanyID ,\n                    ac.GlAccount ,\n                    ac.Description ,\n                    cg.AccountClass ,\n                    cg.AccountType ,\n                    cg.AccountSubTyp ,\n                    cg.Clearing ,\n                    cg.SLMandatory ,\n                    cg.SLType ,\n                    cg.CostCenter ,\n                    ac.GlAccount + ' - ' + ac.Description AS Display\n          FROM      PCMFILOACCCOMPANY ac WITH ( NOLOCK )\n                    INNER JOIN PCMFILOCOAGL cg WITH ( NOLOCK ) ON ac.GlAccount = cg.GlAccount\n        ) AS t ";
            // The where text and the DbParameters filled through ref come from the same clause
            // list, so both are handed to the query together.
            string strSQLWhereClause = dataAccess.ConstructSQLQueryWhereClause(clause, ref DbParameters);
            //Report
            strSQL.Append(strSQLFirst);
            // Appended only when clauses exist, so an empty or clause-free filter string returns
            // every row.
            if (clause.Count > 0)
            {
                strSQL.Append(strSQLWhereClause);
            }




            // Same error handling as the other methods: non-empty errText aborts with a
            // DataException instead of returning partial results.
            result = dbAccess.ExecuteToDictionary(DbParameters, ref outParameters, strSQL.ToString(), ref errText);
            if (errText != string.Empty)
                throw new System.Data.DataException(errText);
            return result;
        }
        #endregion
        #region FILO

        /// <summary>
        /// Reads the rows of the GETFILODOCREF table-valued function, filtered in SQL when the
        /// filter string yields clauses.
        /// </summary>
        public List<Dictionary<string, object>> PDSDOCREF(string _params)
        {
            IDatabase dataAccess = DatabaseFactory.Create();
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            List<WhereClause> clause = new List<WhereClause>();
            clause = SoldeVex.PriveBex.Data.Element.DictionaryData.Instance.GetWhereClauseByString(_params);

            string errText = string.Empty;
            StringBuilder strSQL = new StringBuilder();
            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            string date = DateConverter.Instance.DatetimeToDateStrDB8(System.DateTime.Now);

            string strDatabaseType = section.DatabaseType.ToString();
            string strNoLock = " WITH (nolock)";
            if (strDatabaseType != "SQLServer")
            {
                strNoLock = "";
            }

            DbParameter[] DbParameters, outParameters;
            DbParameters = new DbParameter[0];
            outParameters = new DbParameter[0];



            string strSQLFirst = string.Format(" SELECT * FROM dbo.GETFILODOCREF () ");
            string strSQLWhereClause = dataAccess.ConstructSQLQueryWhereClause(clause, ref DbParameters);
            //Report
            strSQL.Append(strSQLFirst);
            // Without clauses the whole function output is returned.
            if (clause.Count > 0)
            {
                strSQL.Append(strSQLWhereClause);
            }


            result = dbAccess.ExecuteToDictionary(DbParameters, ref outParameters, strSQL.ToString(), ref errText);
            if (errText != string.Empty)
                throw new System.Data.DataException(errText);
            return result;
        }
        #endregion
        #region CBS

        /// <summary>
        /// Expects param as "company,site"; a null or empty param sends two empty strings to the
        /// procedure.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> PDSCMBSLOGDOCSTATUS(string param)
        {
            string companyid = "";
            string sitecode = "";

            string[] paramarray;

            if (!string.IsNullOrEmpty(param))
            {
                // Splits on commas without trimming. "C01,S02" gives C01 and S02, while "C01, S02"
                // keeps the leading space in " S02". "C01" leaves the site empty, and any items
                // after the second are ignored.
                paramarray = param.Split(',');
                companyid = paramarray[0];
                sitecode = paramarray.Length > 1 ? paramarray[1] : "";
            }

            var result = new List<Dictionary<string, object>>();

            IDatabase dataAccess = DatabaseFactory.Create();

            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            List<WhereClause> whereClause = new List<WhereClause>();
            string errorText = string.Empty;


            // The values are embedded as string literals, with each single quote doubled so it
            // stays inside the literal; for example, O'Hara becomes 'O''Hara'.
            string strquery = "EXECUTE PDSCMBSLOGDOCSTATUS '" + companyid.Replace("'", "''") + "', '" + sitecode.Replace("'", "''") + "' ";
            // The query runs through the IDatabase object, with errors reported in errorText;
            // ToList copies the returned rows into the list that is handed back.
            result = dataAccess.GetDataDictionaryByQuery(strquery, ref errorText).ToList();
            if (errorText != string.Empty)
                throw new System.Data.DataException(errorText);

            return result;
        }
        #endregion
        #region PUR
        /// <summary>
        /// Same "company,site" handling as PDSCMBSLOGDOCSTATUS, passed to the purchase document
        /// status procedure.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> PDSCMBSPURCHASEDOCSTATUS(string param)
        {
            string companyid = "";
            string sitecode = "";

            string[] paramarray;

            if (!string.IsNullOrEmpty(param))
            {
                paramarray = param.Split(',');
                companyid = paramarray[0];
                sitecode = paramarray.Length > 1 ? paramarray[1] : "";
            }

            var result = new List<Dictionary<string, object>>();

            IDatabase dataAccess = DatabaseFactory.Create();

            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            List<WhereClause> whereClause = new List<WhereClause>();
            string errorText = string.Empty;


            // Quoting matches the other status methods; only the procedure name differs.
            string strquery = "EXECUTE PDSCMBSPURCHASEDOCSTATUS '" + companyid.Replace("'", "''") + "', '" + sitecode.Replace("'", "''") + "' ";
            result = dataAccess.GetDataDictionaryByQuery(strquery, ref errorText).ToList();
            if (errorText != string.Empty)
                throw new System.Data.DataException(errorText);

            return result;
        }
        #endregion
        #region SAL

        /// <summary>
        /// Sales counterpart of the status methods, taking the same "company,site" string and
        /// defaulting missing parts to empty strings.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> PDSCMBSSALESDOCSTATUS(string param)
        {
            string companyid = "";
            string sitecode = "";

            string[] paramarray;

            if (!string.IsNullOrEmpty(param))
            {
                paramarray = param.Split(',');
                companyid = paramarray[0];
                sitecode = paramarray.Length > 1 ? paramarray[1] : "";
            }

            var result = new List<Dictionary<string, object>>();

            IDatabase dataAccess = DatabaseFactory.Create();

            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess dbAccess = new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);

            List<WhereClause> whereClause = new List<WhereClause>();
            string errorText = string.Empty;


            // Each quote in companyid or sitecode is doubled before concatenation, so "A'B,S1" is
            // sent as 'A''B', 'S1'.
            string strquery = "EXECUTE PDSCMBSSALESDOCSTATUS '" + companyid.Replace("'", "''") + "', '" + sitecode.Replace("'", "''") + "' ";
            result = dataAccess.GetDataDictionaryByQuery(strquery, ref errorText).ToList();
            if (errorText != string.Empty)
                throw new System.Data.DataException(errorText);

            return result;
        }
        #endregion
    }
}
