/*
 * Holds one income-or-expense record as plain data. Each private field is read and written through
 * a matching public property whose name adds a leading underscore, with no checks or computed
 * values.
 */
using System;

namespace DalvoLin
{
    /// <summary>
    /// 财务收支表
    /// </summary>
    public class DiaryEnter
    {
      

        /// <summary>
        /// ID
        /// </summary>
        private int ID;
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime CreateTime;
        /// <summary>
        /// 收入或支出
        /// </summary>
        private string IncomeOrExpense;
        /// <summary>
        /// 金额
        /// </summary>
        private decimal Money;
        /// <summary>
        /// 类别
        /// </summary>
        private string Category;
        /// <summary>
        /// 介绍
        /// </summary>
        private string Introduce;
        /// <summary>
        /// 当前余额
        /// </summary>
        private decimal Balance;

        /// <summary>
        /// The setter stores any int, including zero or a repeated value.
        /// </summary>
        public int _ID
        {
            get { return ID; }
            set { ID = value; }
        }

        public DateTime _CreateTime
        {
            get { return CreateTime; }
            set { CreateTime = value; }
        }

        /// <summary>
        /// Any string, null included, is accepted, so nothing limits this to a fixed income or
        /// expense marker.
        /// </summary>
        public string _IncomeOrExpense
        {
            get { return IncomeOrExpense; }
            set { IncomeOrExpense = value; }
        }

        /// <summary>
        /// Decimal keeps amounts exact in base ten. The sign is never checked.
        /// </summary>
        public decimal _Money
        {
            get { return Money; }
            set { Money = value; }
        }

        public string _Category
        {
            get { return Category; }
            set { Category = value; }
        }

        public string _Introduce
        {
            get { return Introduce; }
            set { Introduce = value; }
        }

        /// <summary>
        /// Balance is set on its own. Changing Money does not recompute it.
        /// </summary>
        public decimal _Balance
        {
            get { return Balance; }
            set { Balance = value; }
        }
    }
}
