// Stands in for SQL Server's System.Data.SqlClient: only the types and members that FenveTra.DBHelper uses.
// Every command is handed on to SQLite through Microsoft.Data.Sqlite, which stores and queries for real;
// the few T-SQL forms of the project's SQL are turned into SQLite's first:
// top(n) into limit n, int identity(1,1) into an auto-numbered key, and create procedure NAME ... as BODY
// into BODY stored under NAME, which a command of CommandType.StoredProcedure runs with its parameters.
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlTransaction BeginTransaction(string transactionName)
        {
            // The name is ignored here, whereas SqlClient gives the transaction that name.
            return new SqlTransaction(Inner.BeginTransaction());
        }
    }

    public class SqlTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal SqlTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        // SQL Server rolls the whole transaction back when given its own name
        public void Rollback(string transactionName)
        {
            Inner.Rollback();
        }
    }

    public class SqlParameter
    {
        internal readonly string ParameterName;
        internal readonly object Value;

        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }
    }

    public class SqlCommand
    {
        private static readonly Regex Top = new Regex(@"\btop\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex Identity = new Regex(@"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", RegexOptions.IgnoreCase);
        private static readonly Regex CreateProcedure = new Regex(@"^\s*create\s+(?:or\s+alter\s+)?procedure\s+(\w+).*?\bas\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly string commandText;
        private readonly SqlConnection connection;
        private readonly SqlTransaction transaction;

        public CommandType CommandType { get; set; }
        public readonly List<SqlParameter> Parameters = new List<SqlParameter>();

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText, connection, null)
        {
        }

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction)
        {
            commandText = cmdText;
            this.connection = connection;
            this.transaction = transaction;
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(Prepare().ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Prepare().ExecuteScalar();
        }

        // 把 T-SQL 转成 SQLite 的命令
        internal SqliteCommand Prepare()
        {
            SqliteCommand cmd = connection.Inner.CreateCommand();
            cmd.Transaction = transaction?.Inner;
            string text = commandText;
            Match procedure = CreateProcedure.Match(text);
            if (procedure.Success)
            {
                cmd.CommandText = "create table if not exists __procedures(name text primary key, body text); insert or replace into __procedures(name, body) values($name, $body)";
                cmd.Parameters.AddWithValue("$name", procedure.Groups[1].Value);
                cmd.Parameters.AddWithValue("$body", procedure.Groups[2].Value);
                return cmd;
            }
            if (CommandType == CommandType.StoredProcedure)
            {
                cmd.CommandText = "select body from __procedures where name = $name";
                cmd.Parameters.AddWithValue("$name", text);
                text = cmd.ExecuteScalar() as string ?? throw new InvalidOperationException("Could not find stored procedure '" + commandText + "'.");
                cmd.Parameters.Clear();
            }
            Match top = Top.Match(text);
            if (top.Success)
            {
                text = Top.Replace(text, "") + " limit " + top.Groups[1].Value;
            }
            cmd.CommandText = Identity.Replace(text, "integer primary key autoincrement");
            foreach (SqlParameter p in Parameters)
            {
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value);
            }
            return cmd;
        }
    }

    public class SqlDataAdapter
    {
        private readonly SqlCommand command;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) : this(new SqlCommand(selectCommandText, selectConnection))
        {
        }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            // Unlike SqlDataAdapter.Fill, this does not open a closed connection and close it
            // again. It also adds every column as object instead of taking its type from the
            // result. It adds columns without matching existing ones, and it returns the table's
            // total row count rather than the rows it added.
            using (SqliteDataReader reader = command.Prepare().ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    dataTable.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    dataTable.Rows.Add(values);
                }
                return dataTable.Rows.Count;
            }
        }
    }

    // GetReader 的返回类型：拿着 SQLite 的读取器
    public class SqlDataReader
    {
        /// <summary>
        /// Unlike the real SqlDataReader, this exposes no Read or getter members; it only carries
        /// the SQLite reader.
        /// </summary>
        internal readonly SqliteDataReader Inner;

        internal SqlDataReader(SqliteDataReader inner)
        {
            Inner = inner;
        }
    }
}
