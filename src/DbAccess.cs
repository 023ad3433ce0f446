/*
 * Runs SQL through the ADO.NET provider registered under the configured database type name and
 * returns each result row as a column-to-value dictionary. ConstructSQLQueryWhereClause turns
 * column/value pairs into an AND-joined WHERE string plus numbered parameters, which
 * ExecuteToDictionary then binds. GetDataDictionaryByQuery runs a query with no parameters.
 * Failures are not thrown; they are reported through a ref error text.
 */
namespace SoldeVex.PriveBex.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    public class DbAccess : IDatabase
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;

        public DbAccess(DatabaseType databaseType, string server, string database, string user, string password)
        {
            // GetFactory throws if nothing is registered under the enum name, and this happens in
            // the constructor, outside any catch.
            factory = DbProviderFactories.GetFactory(databaseType.ToString());
            connectionString = "Server=" + server + ";Database=" + database + ";User Id=" + user + ";Password=" + password;
        }

        public List<Dictionary<string, object>> ExecuteToDictionary(DbParameter[] parameters, ref DbParameter[] outParameters, string sql, ref string errText)
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            try
            {
                using (DbConnection connection = factory.CreateConnection())
                using (DbCommand command = factory.CreateCommand())
                {
                    connection.ConnectionString = connectionString;
                    connection.Open();
                    command.Connection = connection;
                    command.CommandText = sql;
                    // A null array throws inside the try, so it ends up in errText and no rows are
                    // returned.
                    foreach (DbParameter parameter in parameters)
                    {
                        System.Data.Common.DbParameter dbParameter = command.CreateParameter();
                        dbParameter.ParameterName = parameter.ParameterName;
                        dbParameter.Value = parameter.Value;
                        command.Parameters.Add(dbParameter);
                    }
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Lookups ignore case, so row["companyid"] finds CompanyID; if two
                            // columns share a name, the later value wins.
                            Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            result.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including a failed connection, sets errText and returns
                // whatever rows were read before it, possibly none.
                errText = ex.Message;
            }
            return result;
        }

        public string ConstructSQLQueryWhereClause(List<WhereClause> clause, ref DbParameter[] parameters)
        {
            List<DbParameter> list = new List<DbParameter>(parameters);
            List<string> conditions = new List<string>();
            foreach (WhereClause where in clause)
            {
                // Numbering continues from the incoming count: with one parameter already present,
                // the first clause gets @p1. A repeated column still gets its own name.
                string name = "@p" + list.Count;
                conditions.Add(where.Column + " = " + name);
                list.Add(new DbParameter { ParameterName = name, Value = where.Value });
            }
            parameters = list.ToArray();
            // No clauses give an empty string, so callers can append the result without a check.
            return conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
        }

        public IEnumerable<Dictionary<string, object>> GetDataDictionaryByQuery(string query, ref string errorText)
        {
            DbParameter[] parameters = new DbParameter[0];
            // The same empty array serves as both input and ref output, so nothing is bound.
            return ExecuteToDictionary(parameters, ref parameters, query, ref errorText);
        }
    }
}
