// Stands in for SQL Server: the program's SQL runs on a local PostgreSQL database (see
// stubs/sqlserver.sh) through Npgsql. Only this file knows that. It opens the connection and
// turns the few T-SQL forms the program sends into what PostgreSQL takes:
//   exec NAME args        -> select * from NAME(args)
//   DB..TABLE             -> DB.TABLE   (the second database is a schema of the same name)
//   delete TABLE where    -> delete from TABLE where
// Text inside quotes is left alone. Dates typed as text read month first, as SQL Server's
// us_english does (DateStyle ISO, MDY; a year written first, 2026/12/13, reads as such too).
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SQLHelper
{
    public static class SqlServer
    {
        #region 连接
        /// <summary>
        /// An open connection for an Npgsql connection string.
        /// </summary>
        public static DbConnection Open(string connectionString)
        {
            NpgsqlConnectionStringBuilder b = new NpgsqlConnectionStringBuilder(connectionString);
            if ((b.Options ?? "").ToLowerInvariant().IndexOf("datestyle") < 0)
                b.Options = ((b.Options ?? "") + " -c DateStyle=ISO,MDY").Trim();
            NpgsqlConnection cn = new NpgsqlConnection(b.ConnectionString);
            cn.Open();
            return cn;
        }
        #endregion

        #region 命令
        /// <summary>
        /// A command on the connection for a T-SQL text.
        /// </summary>
        public static DbCommand Command(DbConnection cn, string tsql)
        {
            DbCommand cmd = cn.CreateCommand();
            cmd.CommandText = Translate(tsql);
            return cmd;
        }

        /// <summary>
        /// The T-SQL text as PostgreSQL takes it; quoted text is not touched.
        /// </summary>
        public static string Translate(string tsql)
        {
            // Splitting on quotes leaves the text outside quotes at the even indexes.
            string[] parts = tsql.Split('\'');
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = Regex.Replace(parts[i], @"(\w)\.\.(\w)", "$1.$2");
                if (i == 0)
                    parts[i] = Regex.Replace(parts[i], @"^(\s*)delete\s+(?!from\b)", "$1delete from ",
                        RegexOptions.IgnoreCase);
            }
            string sql = string.Join("'", parts);
            Match m = Regex.Match(sql, @"^\s*exec(?:ute)?\s+([\w.]+)\s*(.*?)[\s;]*$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
                sql = "select * from " + m.Groups[1].Value + "(" + m.Groups[2].Value + ")";
            return sql;
        }
        #endregion
    }
}
