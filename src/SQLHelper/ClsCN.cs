using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace SQLHelper
{
    /// <summary>
    /// Runs the program's SQL on the database named by the "Kanban" connection string of the
    /// config file. Values are passed as parameters p0, p1, ... (written @p0, @p1 in the SQL);
    /// null becomes DBNull. The connection and commands come from the SQL Server stand-in.
    /// </summary>
    public class ClsCN
    {
        #region 执行语句
        /// <summary>
        /// Runs a statement; false when it failed.
        /// </summary>
        public bool RunProc(string sql, params object[] values)
        {
            string info = "";
            return RunProc(sql, ref info, values);
        }

        /// <summary>
        /// Runs a statement; false with the reason in info when it failed.
        /// </summary>
        public bool RunProc(string sql, ref string info, params object[] values)
        {
            try
            {
                using (DbConnection cn = SqlServer.Open(ConnectionString()))
                using (DbCommand cmd = MakeCommand(cn, sql, values))
                {
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e)
            {
                info = e.Message;
                return false;
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// The rows of a query in a DataSet whose first table is named tableName; null with the
        /// reason in info when it failed.
        /// </summary>
        public DataSet RunProcReturn(string sql, string tableName, ref string info, params object[] values)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = ds.Tables.Add(tableName);
                using (DbConnection cn = SqlServer.Open(ConnectionString()))
                using (DbCommand cmd = MakeCommand(cn, sql, values))
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    dt.Load(dr);
                }
                // Load takes keys and read-only flags from the reader; callers treat the table as
                // plain rows (the board moves rows around), as a data adapter's Fill gives them.
                dt.PrimaryKey = null;
                dt.Constraints.Clear();
                foreach (DataColumn c in dt.Columns)
                {
                    c.ReadOnly = false;
                    c.AllowDBNull = true;
                    c.AutoIncrement = false;
                    c.MaxLength = -1;
                }
                return ds;
            }
            catch (Exception e)
            {
                info = e.Message;
                return null;
            }
        }
        #endregion

        #region 连接与参数
        private static string ConnectionString()
        {
            ConnectionStringSettings s = ConfigurationManager.ConnectionStrings["Kanban"];
            if (s == null)
                throw new ConfigurationErrorsException("配置文件中没有连接字符串 Kanban");
            return s.ConnectionString;
        }

        private static DbCommand MakeCommand(DbConnection cn, string sql, object[] values)
        {
            DbCommand cmd = SqlServer.Command(cn, sql);
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = "p" + i;
                    p.Value = values[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
        #endregion
    }
}
