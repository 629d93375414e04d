/*
 * Reads and writes ledger entries (DiaryEnter rows), each holding time, income or expense flag,
 * money, category, description and a running balance. All access goes through one DBHelper, which
 * keeps one shared connection per service instance. Listing, inserting, updating and deleting use
 * stored procedures. Balance lookups and balance rewrites use parameterised SQL. EndMoney gives
 * the balance before a given row or after the last row. getDiaryLThanId lists later rows and
 * updateMoneyToCount rewrites one row's balance, which together allow balances after a changed row
 * to be rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using DalvoLin;
using System.Data;


namespace FenveTra
{
    public class DiaryEnterService
    {
        private DBHelper dbHelp = new DBHelper();
        public List<DiaryEnter> getAllDiaryEnter()
        {
            DataTable dt = dbHelp.ExecuteQueryProc("usp_diaryenter_select", null);
            // An empty table yields null rather than an empty list, so callers must check for
            // null.
            if (dt.Rows.Count < 1)
            {
                return null;
            }
            else
            {
                List<DiaryEnter> li = new List<DiaryEnter>();
                foreach (DataRow dr in dt.Rows)
                {
                    DiaryEnter de = new DiaryEnter();
                    // Convert.ToDecimal throws on a DBNull value, so Balance, Money, CreateTime
                    // and ID must be non-null in every row. The string columns turn DBNull into an
                    // empty string through ToString.
                    de._Balance = Convert.ToDecimal(dr["Balance"]);
                    de._Category = dr["Category"].ToString();

                    de._CreateTime = Convert.ToDateTime(dr["CreateTime"]);
                    de._ID = Convert.ToInt32(dr["ID"]);
                    de._IncomeOrExpense = dr["IncomeOrExpense"].ToString();
                    de._Introduce = dr["Introduce"].ToString();
                    de._Money = Convert.ToDecimal(dr["Money"]);
                    li.Add(de);

                }
                return li;
            }
        }


        /// <summary>
        /// 添加账目
        /// </summary>
        /// <param name="CreateTime"></param>
        /// <param name="IncomeOrExpense"></param>
        /// <param name="Money"></param>
        /// <param name="Category"></param>
        /// <param name="Introduce"></param>
        /// <param name="Balance"></param>
        /// <returns></returns>
        public int InsertDiaryEnter(DateTime CreateTime, string IncomeOrExpense, decimal Money, string Category, string Introduce, decimal Balance)
        {
            SqlParameter[] sqlPara = 
            {
                new SqlParameter("@createTime",CreateTime),
                new SqlParameter("@incomeOrExpense",IncomeOrExpense),
                new SqlParameter("@money",Money),
                new SqlParameter("@category",Category),
                new SqlParameter("@introduce",Introduce),
                new SqlParameter("@balance",Balance)

            };
            // Returns the affected-row count reported by the insert procedure.
            return dbHelp.ExecuteNonQueryProc("usp_diaryenter_insert", sqlPara);
        }


        public int DeleteDiaryEnterById(int id)
        {
            SqlParameter[] sqlPara = { new SqlParameter("@ID", id) };
            // Returns the affected-row count reported by the delete procedure. With a nonexistent
            // id this is normally 0.
            return dbHelp.ExecuteNonQueryProc("usp_diaryenter_delete", sqlPara);
        }
        public decimal EndMoney(int id)
        {
            // Picks the row with the largest ID below id. With IDs 3, 5 and 8, id 8 gives row 5's
            // balance, and id 3 finds no row.
            string strSql = @"select top(1) Balance from DiaryEnter where ID<@id order by ID desc";
            try
            {

                DataTable dt = dbHelp.GetTable(strSql, new SqlParameter[] { new SqlParameter("@id", id) });
                if (dt.Rows.Count < 1)
                {
                    // No earlier row means the running balance starts from 0.
                    return 0;
                }
                return Convert.ToDecimal(dt.Rows[0]["Balance"]);
            }
            catch
            {
                throw;
            }
        }
        public decimal EndMoney()
        {
            // The row with the highest ID is taken as the latest, so its balance is the current
            // total. An empty table gives 0.
            string strSql = @"select top(1) Balance from DiaryEnter order by ID desc";
            try
            {

                DataTable dt = dbHelp.GetTable(strSql);
                if (dt.Rows.Count < 1)
                {
                    return 0;
                }
                return Convert.ToDecimal(dt.Rows[0]["Balance"]);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 根据ID更改条目
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="IncomeOrExpense"></param>
        /// <param name="Money"></param>
        /// <param name="Category"></param>
        /// <param name="Introduce"></param>
        /// <param name="Balance"></param>
        /// <returns></returns>
        public int UpdateDiaryEnterById(int Id, string IncomeOrExpense, decimal Money, string Category, string Introduce, decimal Balance)
        {
            SqlParameter[] sqlPara = 
            {
                new SqlParameter("@id",Id),
                new SqlParameter("@incomeOrExpense",IncomeOrExpense),
                new SqlParameter("@money",Money),
                new SqlParameter("@category",Category),
                new SqlParameter("@introduce",Introduce),
                new SqlParameter("@balance",Balance)

            };
            return dbHelp.ExecuteNonQueryProc("usp_diaryenter_update", sqlPara);
        }


        public List<DiaryEnter> getDiaryLThanId(int id)
        {
            // Selects rows whose ID is greater than id, despite the method's name. There is no
            // ORDER BY, so the row order is not guaranteed.
            string strSql = @"select ID,Balance from DiaryEnter where id> @id";
            DataTable dt = dbHelp.GetTable(strSql, new SqlParameter[] { new SqlParameter("@id", id) });
            if (dt.Rows.Count < 1)
            {
                return null;
            }
            else
            {
                List<DiaryEnter> li = new List<DiaryEnter>();
                foreach (DataRow dr in dt.Rows)
                {
                    // Only _ID and _Balance are filled; the other fields keep their defaults.
                    DiaryEnter de = new DiaryEnter();
                    de._Balance = Convert.ToDecimal(dr["Balance"]);
                    de._ID = Convert.ToInt32(dr["ID"]);

                    li.Add(de);

                }
                return li;
            }
        }





        /// <summary>
        /// 根据ID更新余额
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="balance"></param>
        /// <returns></returns>
        public int updateMoneyToCount(int Id, decimal balance)
        {
            string strSql = @"update DiaryEnter set Balance=@balance where ID=@id";
            SqlParameter[] sqlPara =
            {
                new SqlParameter("@balance",balance),
                new SqlParameter("@id",Id)
            };
            // The boolean from DBHelper is mapped to 1 when a row was updated, and to 0 when no
            // row has that ID.
            return dbHelp.ExecuteNonQuery(strSql, sqlPara) == true ? 1 : 0;
        }

    }
}
