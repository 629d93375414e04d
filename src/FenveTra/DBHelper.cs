/*
 * Wraps ADO.NET access to SQL Server around one connection per DBHelper instance, built from the
 * "connStr" entry in the application config. Every method reaches the database through the Conn
 * property, which creates and opens that connection on demand. Most methods then close it, so the
 * next Conn access reopens it. Methods cover plain SQL text, parameterised SQL, stored procedures
 * and a single statement inside a named transaction, returning tables, readers, counts, booleans
 * or a double.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;


namespace FenveTra
{
    class DBHelper
    {
        //创建连接字符串
        string connStr = ConfigurationManager.ConnectionStrings["connStr"].ConnectionString;

        //创建数据库连接
        private SqlConnection conn = null;
        //创建一个数据库连接对象（属性）
        public SqlConnection Conn
        {
            get
            {
                // Created lazily, once per DBHelper instance; every later call shares this object.
                if (conn == null)
                {
                    conn = new SqlConnection(connStr);
                }

                // Reopening here lets methods close the connection after each call without the
                // next caller having to reopen it.
                if (conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();

                // A Broken connection is closed and then opened again so the caller always gets an
                // open connection.
                if (conn.State == System.Data.ConnectionState.Broken)
                {
                    conn.Close();
                    conn.Open();
                }
                return conn;
            }
        }


        #region 带参数的执行方法


        // 对数据库进行查询，使用SqlDataReader，使用时需注意该对象的用法，不可写进using里面
        public SqlDataReader GetReader(string sqlStr)
        {
            // 建立SqlCommand对象，在drs对象读取的过程中要对SqlCommand进行关闭，故无法写入using语法里面，其他用法类似
            try
            {
                // The connection is not closed here because the returned reader needs it open
                // until the caller finishes reading.
                SqlCommand cmd = new SqlCommand(sqlStr, Conn);
                return cmd.ExecuteReader();
            }
            catch (Exception)
            {

                throw;
            }

        }



        public DataTable GetTable(string sqlStr)
        {
            try
            {
                SqlDataAdapter sda = new SqlDataAdapter(sqlStr, Conn);
                DataTable dt = new DataTable();
                // Fill runs the query and loads every returned row; a query with no rows gives an
                // empty table, not null.
                sda.Fill(dt);
                return dt;
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                // The finally block closes the shared connection whether Fill succeeded or threw,
                // and the next Conn access reopens it.
                conn.Close();
            }
        }

        public DataTable GetTable(string sqlStr, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(sqlStr, Conn);
            // Parameter names in paras must match the placeholders in sqlStr, for example "@id".
            cmd.Parameters.AddRange(paras);

            DataTable dt = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            sda.Fill(dt);
            return dt;
        }

        //执行无查询，增删改的方法(不带参数)
        public bool ExecuteNonQuery(string sqlStr)
        {
            SqlCommand cmd = new SqlCommand(sqlStr, Conn);
            //使用cmd对象下的ExecuteNonQuery的方法获取增删改影响行数的方法

            int result = cmd.ExecuteNonQuery();
            // True only when at least one row changed; an UPDATE that matches nothing returns
            // false.
            conn.Close();
            //如果增删改影响的行数大于0则返回true
            return result > 0;
        }


        //执行无查询，增删改的方法(带参数)
        public bool ExecuteNonQuery(string sqlStr, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(sqlStr, Conn);

            cmd.Parameters.AddRange(paras);
            // For statements other than INSERT, UPDATE or DELETE, ExecuteNonQuery returns -1, so
            // this method returns false.
            int result = cmd.ExecuteNonQuery();
            //如果增删改影响的行数大于0则返回true
            return result > 0;

        }
        public double ExecuteScalar(String SqlStr)
        {
            //ExecuteScalar方法的返回值为结果集中
            //第一行第一列的值
            SqlCommand cmd = new SqlCommand(SqlStr, Conn);
            // ExecuteScalar returns the first column of the first row, or null when there are no
            // rows.
            object Result = cmd.ExecuteScalar();
            conn.Close();
            return Convert.ToDouble(Result);
        }


        #endregion

        #region 执行存储过程

        /// <summary>
        /// 执行查询存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns></returns>
        public DataTable ExecuteQueryProc(string procName, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(procName, Conn);
            cmd.CommandType = CommandType.StoredProcedure;//添加执行的是存储过程的语句
            // A null paras is allowed here, for procedures that take no parameters.
            if (paras != null)
            {
                cmd.Parameters.AddRange(paras);
            }
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            DataTable dt = new DataTable();
            sda.Fill(dt);
            conn.Close();
            return dt;
        }

        /// <summary>
        /// 执行增删改存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns></returns>
        public int ExecuteNonQueryProc(string procName, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(procName, Conn);
            cmd.CommandType = CommandType.StoredProcedure;//添加执行的是存储过程的语句
            if (paras != null)
            {
                cmd.Parameters.AddRange(paras);
            }
            //使用cmd对象下的ExecuteNonQuery的方法获取增删改影响行数的方法
            //执行成功返回对应的行数，不成功返回0
            int result = cmd.ExecuteNonQuery();
            // Returns the raw affected-row count reported by the procedure rather than a boolean.
            conn.Close();
            return result;

        }

        #endregion

        #region 带事务管理的方法

        /// <summary>
        /// 带事物管理的增删改方法
        /// </summary>
        /// <param name="SqlStr"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public bool ExecuteTransaction(string SqlStr, string tranName)
        {
            bool result = false;
            SqlTransaction transaction = null;
            try
            {
                //开始一个命名为tranName的事物
                transaction = Conn.BeginTransaction(tranName); //开启事务


                // The command must be bound to the transaction, because SqlCommand refuses to run
                // on a connection with a pending transaction unless it is enlisted.
                SqlCommand cmd = new SqlCommand(SqlStr, Conn, transaction);
                int execResult = cmd.ExecuteNonQuery();

                // The statement commits only if it changed at least one row; zero rows are rolled
                // back and reported as false.
                if (execResult > 0)
                {
                    transaction.Commit();   //提交
                    result = true;
                }
                else
                {
                    transaction.Rollback(tranName);  //回滚
                    result = false;
                }

            }
            catch
            {
                // Any exception from BeginTransaction, the command or Commit ends here. It is
                // rolled back if a transaction was started and reported as false instead of being
                // rethrown.
                if (transaction != null)
                {
                    transaction.Rollback(tranName);  //回滚
                }

                result = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return result;
        }


        #endregion

    }
}
