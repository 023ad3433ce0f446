/*
 * Parses a semicolon-separated string of Column=Value pairs into WhereClause objects, using one
 * shared instance created on first use.
 */
namespace SoldeVex.PriveBex.Data.Element
{
    using SoldeVex.PriveBex.Data.Access;
    using System.Collections.Generic;

    public class DictionaryData
    {
        private static DictionaryData instance = null;
        public static DictionaryData Instance
        {
            get
            {
                if (instance == null)
                    instance = new DictionaryData();
                return instance;
            }
        }

        public List<WhereClause> GetWhereClauseByString(string _params)
        {
            List<WhereClause> clause = new List<WhereClause>();
            foreach (string pair in _params.Split(';'))
            {
                // The split happens at the first '=' only, so Ref=a=b gives column Ref and value
                // a=b. A piece with no '=', such as Bad or an empty piece, is dropped, and spaces
                // are kept, so " A=1" gives column " A".
                int index = pair.IndexOf('=');
                if (index >= 0)
                    clause.Add(new WhereClause { Column = pair.Substring(0, index), Value = pair.Substring(index + 1) });
            }
            return clause;
        }
    }
}
