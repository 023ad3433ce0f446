/*
 * Runs the LoadDataSet method named by the first argument, passing the second argument or an empty
 * string, and prints the returned rows as indented JSON.
 */
namespace Example
{
    using SoldeVex.PriveBex.Extensions.Data.Element.FILO;
    using System;
    using System.Data.Common;
    using System.Text.Json;

    public static class Program
    {
        public static void Main(string[] args)
        {
            // This registration has to come before the invoke, because DbAccess looks up its
            // provider factory under the name SQLServer.
            DbProviderFactories.RegisterFactory("SQLServer", Stubs.SqlServerStandIn.Instance);
            object rows = typeof(LoadDataSet).GetMethod(args[0]).Invoke(LoadDataSet.Instance, new object[] { args.Length > 1 ? args[1] : "" });
            Console.WriteLine(JsonSerializer.Serialize(rows, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
