// DiaryEnterManager 的测试：每个测试都在用 DiaryEnter.sql 新建的数据库上进行
using System;
using System.Collections.Generic;
using System.Linq;
using DalvoLin;
using Example;
using VelteRia;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so the constructor runs Database.Create before
    /// every test. The ID assertions count from 1 on that table.
    /// </summary>
    public class DiaryEnterManagerTests
    {
        private DiaryEnterManager manager = new DiaryEnterManager();

        public DiaryEnterManagerTests()
        {
            Database.Create();
        }

        /// <summary>
        /// Every row gets the same date. Passing EndMoney() as the previous balance continues the
        /// running total, and the assert requires the insert to report success.
        /// </summary>
        private void Add(string incomeOrExpense, decimal money)
        {
            Assert.True(manager.InsertDiaryEnter(new DateTime(2026, 12, 11), incomeOrExpense, money, "类别", "介绍", manager.EndMoney()));
        }

        private decimal[] Balances()
        {
            // Balances come in the order getAllDiaryEnter returns, which these tests expect to be
            // by ascending ID.
            return manager.getAllDiaryEnter().Select(d => d._Balance).ToArray();
        }

        [Fact]
        public void InsertAddsIncomeAndTakesExpense()
        {
            Add("收入", 100);
            Add("支出", 30);
            Assert.Equal(new decimal[] { 100, 70 }, Balances());
        }

        [Fact]
        public void GetAllReturnsEveryRecordWithItsFields()
        {
            // The previous balance 0 is passed directly, and the 08:30 time checks that the full
            // DateTime round-trips. Then expense 0.5 leaves 100.5 - 0.5 = 100.
            manager.InsertDiaryEnter(new DateTime(2026, 12, 1, 8, 30, 0), "收入", 100.5m, "工资", "十二月", 0);
            Add("支出", 0.5m);
            List<DiaryEnter> all = manager.getAllDiaryEnter();
            Assert.Equal(2, all.Count);
            DiaryEnter first = all[0];
            Assert.Equal(1, first._ID);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), first._CreateTime);
            Assert.Equal("收入", first._IncomeOrExpense);
            Assert.Equal(100.5m, first._Money);
            Assert.Equal("工资", first._Category);
            Assert.Equal("十二月", first._Introduce);
            Assert.Equal(100.5m, first._Balance);
            Assert.Equal(100m, all[1]._Balance);
        }

        [Fact]
        public void GetByIdFindsTheRecord()
        {
            Add("收入", 100);
            Add("支出", 30);
            // Income 100 then expense 30 gives record 2 the balance 70.
            DiaryEnter found = manager.getDiaryEnterById(2);
            Assert.Equal(2, found._ID);
            Assert.Equal("支出", found._IncomeOrExpense);
            Assert.Equal(70m, found._Balance);
        }

        [Fact]
        public void DeleteMovesLaterBalancesBack()
        {
            Add("收入", 100);
            Add("支出", 30);
            Add("收入", 50);
            Add("支出", 20);

            //删除支出：后面的余额加回
            Assert.True(manager.DeleteDiaryEnterById(2));
            // Before this, the balances are 100, 70, 120, 100. Removing the 30 expense adds 30 to
            // the later rows: 100, 150, 130.
            Assert.Equal(new decimal[] { 100, 150, 130 }, Balances());
            //删除收入：后面的余额减回
            Assert.True(manager.DeleteDiaryEnterById(1));
            // Removing the first income takes 100 from each later row: 150 and 130 become 50 and
            // 30.
            Assert.Equal(new decimal[] { 50, 30 }, Balances());
            //删除最后一条：没有后面的记录
            Assert.True(manager.DeleteDiaryEnterById(4));
            Assert.Equal(new decimal[] { 50 }, Balances());
        }

        [Fact]
        public void UpdateMovesItsOwnAndLaterBalancesInAllFourCases()
        {
            Add("收入", 100);
            Add("支出", 30);
            Add("收入", 10);

            //收入 → 收入
            Assert.True(manager.UpdateDiaryEnterById(1, "收入", 120, "类别", "介绍"));
            // Starting balances are 100, 70, 80. Raising income by 20 shifts ID 1 and every later
            // row by +20.
            Assert.Equal(new decimal[] { 120, 90, 100 }, Balances());
            //支出 → 支出
            Assert.True(manager.UpdateDiaryEnterById(2, "支出", 40, "类别", "介绍"));
            // Expense 30 becomes 40, so ID 2 onward drops by 10, and ID 1 is untouched.
            Assert.Equal(new decimal[] { 120, 80, 90 }, Balances());
            //收入 → 支出
            Assert.True(manager.UpdateDiaryEnterById(1, "支出", 20, "类别", "介绍"));
            // Income 120 becomes expense 20, a shift of -140 from ID 1 on: 120 - 140 = -20, 80 -
            // 140 = -60, 90 - 140 = -50.
            Assert.Equal(new decimal[] { -20, -60, -50 }, Balances());
            //支出 → 收入
            Assert.True(manager.UpdateDiaryEnterById(2, "收入", 5, "类别", "介绍"));
            // Expense 40 becomes income 5, a shift of +45 from ID 2 on: -60 + 45 = -15 and -50 +
            // 45 = -5.
            Assert.Equal(new decimal[] { -20, -15, -5 }, Balances());
            Assert.Equal("收入", manager.getDiaryEnterById(2)._IncomeOrExpense);
            Assert.Equal(5m, manager.getDiaryEnterById(2)._Money);
        }

        [Fact]
        public void UpdateKeepingTypeAndMoneyChangesOnlyCategoryAndIntroduce()
        {
            Add("收入", 100);
            Add("支出", 30);
            // The same type and amount mean no shift, so the balances stay 100 and 70.
            Assert.True(manager.UpdateDiaryEnterById(1, "收入", 100, "新类别", "新介绍"));
            DiaryEnter changed = manager.getDiaryEnterById(1);
            Assert.Equal("新类别", changed._Category);
            Assert.Equal("新介绍", changed._Introduce);
            Assert.Equal(new decimal[] { 100, 70 }, Balances());
        }

        [Fact]
        public void EndMoneyReadsNewestAndPreviousBalance()
        {
            Add("收入", 100);
            Add("支出", 30);
            Add("收入", 5);
            Assert.Equal(75m, manager.EndMoney());
            // Balances are 100, 70, 75. EndMoney(id) gives the balance of the record before id, so
            // ID 3 reads 70 and ID 2 reads 100.
            Assert.Equal(70m, manager.EndMoney(3));
            Assert.Equal(100m, manager.EndMoney(2));
            //第一条之前没有记录：余额从 0 开始
            Assert.Equal(0m, manager.EndMoney(1));
        }

        [Fact]
        public void EmptyDatabaseHasNoRecordsAndZeroBalance()
        {
            // An empty table gives null, not an empty list, while EndMoney() still returns 0.
            Assert.Null(manager.getAllDiaryEnter());
            Assert.Equal(0m, manager.EndMoney());
        }
    }
}
