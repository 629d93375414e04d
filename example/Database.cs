// 示例和测试用：像数据库管理员那样，用 DiaryEnter.sql 建一个新的数据库
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace Example
{
    public static class Database
    {
        public static void Create()
        {
            // The script is read from the application's base directory, so DiaryEnter.sql must sit
            // next to the built program. The connection string comes from the connStr entry in the
            // configuration file.
            string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DiaryEnter.sql"));
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["connStr"].ConnectionString);
            conn.Open();
            //各批以 go 分开，像 sqlcmd 那样逐批执行
            foreach (string batch in Regex.Split(script, @"^\s*go\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                // The split is Multiline, so only a line holding nothing but go (in any case)
                // separates batches. A go inside a line stays in its batch. Blank pieces, such as
                // the text after a trailing go, are skipped rather than sent as empty commands.
                if (batch.Trim().Length > 0)
                {
                    new SqlCommand(batch, conn).ExecuteNonQuery();
                }
            }
            conn.Close();
        }
    }
}
