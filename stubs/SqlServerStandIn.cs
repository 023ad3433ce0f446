// SQL Server stand-in: an ADO.NET provider that runs the library's T-SQL on PostgreSQL through Npgsql.
// Its commands drop WITH (NOLOCK) hints and turn a statement EXECUTE name 'a', 'b' into SELECT * FROM name('a', 'b').
namespace Stubs
{
    using Npgsql;
    using System.Data.Common;
    using System.Text.RegularExpressions;

    public class SqlServerStandIn : DbProviderFactory
    {
        public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

        public override DbConnection CreateConnection() { return new NpgsqlConnection(); }
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
        public override DbCommand CreateCommand() { return new Command(); }

        private class Command : NpgsqlCommand
        {
            public override string CommandText
            {
                get { return base.CommandText; }
                set
                {
                    string sql = Regex.Replace(value, @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
                    base.CommandText = Regex.Replace(sql, @"^\s*EXECUTE\s+([\w.]+)\s*((?:'(?:[^']|'')*'(?:\s*,\s*'(?:[^']|'')*')*)?)\s*$", "SELECT * FROM $1($2) ", RegexOptions.IgnoreCase);
                }
            }
        }
    }
}
