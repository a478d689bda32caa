/*
 * Runs parameterised SQLite commands, each on a new connection that is created and disposed within
 * the call. GetCommand binds args to @p0, @p1 … in order, so the SQL must name each parameter by
 * the position of its argument.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace EvreTix.Common
{
    /// <summary>
    /// SQLite 数据访问，连接串为 web.config 的 "Connection String"；参数依次为 @p0、@p1……
    /// </summary>
    public static class SqlHelper
    {
        private static SqliteCommand GetCommand(string sql, object[] args)
        {
            // A missing "Connection String" entry makes ConnectionStrings return null, and this
            // line then throws.
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Connection String"].ConnectionString);
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return cmd;
        }

        public static DataTable ExecuteTable(string sql, params object[] args)
        {
            DataTable dt = new DataTable();
            using (SqliteCommand cmd = GetCommand(sql, args))
            using (cmd.Connection)
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                // Fill opens the closed connection itself and closes it afterward; the using
                // blocks still dispose it.
                adapter.Fill(dt);
            }
            return dt;
        }

        public static int ExecuteNonQuery(string sql, params object[] args)
        {
            using (SqliteCommand cmd = GetCommand(sql, args))
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                // Returns the number of rows affected.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
