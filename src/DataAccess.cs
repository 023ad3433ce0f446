/*
 * Holds the configuration section, the query-parameter types and the database interface.
 * DatabaseFactory.Create reads the SolreraDataAccess section and builds a DbAccess from its
 * provider type, server, database, user and password.
 */
namespace SoldeVex.PriveBex.Data.Access
{
    using System.Collections.Generic;
    using System.Configuration;

    /// <summary>
    /// DbAccess passes the member's name to DbProviderFactories.GetFactory, so a factory must be
    /// registered under exactly SQLServer.
    /// </summary>
    public enum DatabaseType { SQLServer }

    public class DataConfigSection : ConfigurationSection
    {
        [ConfigurationProperty("DatabaseType")]
        public DatabaseType DatabaseType { get { return (DatabaseType)this["DatabaseType"]; } }
        [ConfigurationProperty("Server")]
        public string Server { get { return (string)this["Server"]; } }
        [ConfigurationProperty("Database")]
        public string Database { get { return (string)this["Database"]; } }
        [ConfigurationProperty("User")]
        public string User { get { return (string)this["User"]; } }
        [ConfigurationProperty("Password")]
        public string Password { get { return (string)this["Password"]; } }
    }

    public class WhereClause
    {
        public string Column { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// This is a plain name/value pair, separate from System.Data.Common.DbParameter; DbAccess
    /// copies each one into a provider parameter.
    /// </summary>
    public class DbParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public interface IDatabase
    {
        /// <summary>
        /// Appends one parameter per clause to the array passed by reference and returns the
        /// matching WHERE text.
        /// </summary>
        string ConstructSQLQueryWhereClause(List<WhereClause> clause, ref DbParameter[] parameters);
        IEnumerable<Dictionary<string, object>> GetDataDictionaryByQuery(string query, ref string errorText);
    }

    public static class DatabaseFactory
    {
        public static IDatabase Create()
        {
            // The as-cast yields null if the section is absent or of another type, and the next
            // line then throws NullReferenceException.
            DataConfigSection section = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            return new DbAccess(section.DatabaseType, section.Server, section.Database, section.User, section.Password);
        }
    }
}
