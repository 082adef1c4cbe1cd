/*
 * Runs SQL against the database named by the ConnectionString app setting, so tests can put in
 * rows and read back what the library stored. Each call opens and disposes its own connection.
 * Arguments bind by position as @p0, @p1 and so on through Command.
 */
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeVo.Commons.Tests
{
    /// <summary>Direct SQL on the test database, for putting in rows and reading what the code wrote.</summary>
    public static class TestDb
    {
        /// <summary>
        /// Read on each access, so a test that changes the setting affects the next call.
        /// </summary>
        static string Con { get { return ConfigurationManager.AppSettings["ConnectionString"]; } }

        /// <summary>Runs SQL; args are bound in order to @p0, @p1, ...</summary>
        public static int Exec(string sql, params object[] args)
        {
            using (var con = new MySqlConnection(Con))
            using (var cmd = Command(con, sql, args))
            {
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (var con = new MySqlConnection(Con))
            using (var cmd = Command(con, sql, args))
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static DataTable Table(string sql, params object[] args)
        {
            using (var con = new MySqlConnection(Con))
            using (var cmd = Command(con, sql, args))
            {
                var dt = new DataTable();
                // Fill opens and closes the connection itself, so this method has no Open call.
                new MySqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>Empties the named tables.</summary>
        public static void Clear(params string[] tables)
        {
            // Table names cannot be bound as parameters, so each one goes inside backticks. The
            // rows are deleted and the table stays.
            foreach (var t in tables) Exec("DELETE FROM `" + t + "`");
        }

        static MySqlCommand Command(MySqlConnection con, string sql, object[] args)
        {
            var cmd = new MySqlCommand(sql, con);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
            return cmd;
        }
    }
}
