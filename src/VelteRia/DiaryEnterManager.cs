/*
 * Keeps diary records that each store a running balance, and hands storage to DiaryEnterService.
 * Insert works out the new balance from the ending balance the caller passes in. Delete and update
 * first work out a signed difference, middleMoney, where income counts as positive.
 * UpdateBecauseChange then adds that difference to the balance of each record returned by
 * getDiaryLThanId. middleMoney is instance state, so it must be set before UpdateBecauseChange
 * runs.
 */
using System;
using DalvoLin;
using FenveTra;
using System.Collections.Generic;

namespace VelteRia
{
    public class DiaryEnterManager
    {
        private FenveTra.DiaryEnterService diaryService = new FenveTra.DiaryEnterService();
        private DalvoLin.DiaryEnter waitOperateDiary; //用于删除和修改时存储当前的日常记录
        private decimal money;  //用于存储当前记录日常收支情况
        private decimal balance;    //用于存储当前账户收支情况
        private string incomeOrExpense; //用于存储当前记录的收支类型

        private decimal middleMoney = 0;

        public bool InsertDiaryEnter(DateTime CreateTime, String IncomeOrExpense, decimal Money, String Category, String Introduce, decimal endMoney)
        {
            //处理收支情况
            if (IncomeOrExpense == "收入")
            {
                // endMoney is the balance before this entry. For example, a balance of 100 with an
                // expense of 30 stores 70. Any type other than "收入" is subtracted.
                endMoney += Money;
            }
            else
            {
                endMoney -= Money;
            }
            // Returns true only when the service reports a positive count.
            return diaryService.InsertDiaryEnter(CreateTime, IncomeOrExpense, Money, Category, Introduce, endMoney) > 0;
        }
        public List<DalvoLin.DiaryEnter> getAllDiaryEnter()
        {
            return diaryService.getAllDiaryEnter();
        }

        //根据id返回该id标志的日常记录
        public DalvoLin.DiaryEnter getDiaryEnterById(int Id)
        {
            List<DalvoLin.DiaryEnter> allDiaryEnter = diaryService.getAllDiaryEnter();
            // If no ID matches, an empty new DiaryEnter is returned rather than null. If several
            // match, the last one wins.
            DalvoLin.DiaryEnter result = new DalvoLin.DiaryEnter();
            foreach (DalvoLin.DiaryEnter diary in allDiaryEnter)
            {
                if (diary._ID == Id)
                {
                    result = diary;
                }
            }
            return result;
        }

        /**
         * 根据Id号删除该id标志的日常记录
         * 1、获取该记录备用
         * 2、根据所需宗旨(反向处理),获取中间变量,准备修改余额使用
         * 3、删除该记录并修改相关金额
         */
        public bool DeleteDiaryEnterById(int id)
        {
            //用于存储当前的日常记录
            waitOperateDiary = getDiaryEnterById(id);

            money = waitOperateDiary._Money;                    //用于存储当前记录日常收支情况
            balance = waitOperateDiary._Balance;                //用于存储当前账户收支情况
            incomeOrExpense = waitOperateDiary._IncomeOrExpense;//用于存储当前记录的收支类型

            //获取中间变量,准备修改后面的余额
            if (incomeOrExpense == "收入")
            {
                // Removing an income lowers the dependent balances. Deleting an income of 50 gives
                // -50.
                middleMoney = -money;
            }
            else
            {
                middleMoney = money;
            }

            diaryService.DeleteDiaryEnterById(id);  //删除该记录

            return UpdateBecauseChange(id);
        }

        private bool UpdateBecauseChange(int id)
        {
            //修改之前的记录
            List<DalvoLin.DiaryEnter> diaryBeforeDelete = diaryService.getDiaryLThanId(id);

            // A null list is treated as nothing to adjust and counts as success.
            if (diaryBeforeDelete == null)
            {
                return true;
            }

            int count = 0;
            foreach (DiaryEnter item in diaryBeforeDelete)
            {
                // Each record's balance is shifted by the same middleMoney, and the returned
                // counts are summed.
                count += diaryService.updateMoneyToCount(item._ID, item._Balance + middleMoney);
            }

            // True only when the summed update counts equal the number of records.
            return count == diaryBeforeDelete.Count;
        }

        public decimal EndMoney(int id)
        {
            return diaryService.EndMoney(id);
        }

        public decimal EndMoney()
        {
            return diaryService.EndMoney();
        }

        /**
         * 根据id、准备更新的收支情况、准备更新的金额进行修改
         * 
         * 准备修改
         * 1、获取修改之前的记录并获取与该记录相关的参数【以收入为正】
         * 2、修改该记录
         * 3、根据修改后的记录与之前记录的差值，修改于该记录相关联的记录
         */
        public bool UpdateDiaryEnterById(int Id, string IOEAfter, decimal Money, string Category, string Introduce)
        {
            DalvoLin.DiaryEnter waitUpdateDiary = getDiaryEnterById(Id);

            //无收支变化
            if (waitUpdateDiary._IncomeOrExpense == IOEAfter && waitUpdateDiary._Money == Money)
            {
                // The type and amount are unchanged, so the stored balance is kept and no other
                // record is adjusted.
                return diaryService.UpdateDiaryEnterById(Id, IOEAfter, Money, Category, Introduce, waitUpdateDiary._Balance) > 0;
            }

            //获取修改之前的记录
            waitOperateDiary = getDiaryEnterById(Id);

            money = waitOperateDiary._Money;                    //用于存储修改之前当前记录日常收支情况
            balance = waitOperateDiary._Balance;                //用于存储修改之前当前账户收支情况
            string ioeBefore = waitOperateDiary._IncomeOrExpense;//用于存储修改之前当前记录的收支类型
            
            //获取中间变量,准备修改后面的余额
            if (ioeBefore == "收入" && IOEAfter == "收入")
            {
                // The difference between the new and old income feeds through to the balances.
                // Changing 50 to 80 gives +30.
                middleMoney = Money - money;
            }
            else if (ioeBefore == "支出" && IOEAfter == "支出")
            {
                middleMoney = money - Money;
            }
            else if (ioeBefore == "收入" && IOEAfter == "支出")
            {
                // Changing an income of 50 into an expense of 20 gives -(50+20) = -70, so a
                // balance of 100 becomes 30.
                middleMoney = -(money + Money);
            }
            else
            {
                // Also taken for any type string that is not "收入" or "支出".
                middleMoney = money + Money;
            }
            //修改之后的记录
            diaryService.UpdateDiaryEnterById(Id, IOEAfter, Money, Category, Introduce, balance + middleMoney);

            // The edited record's own balance was already set with middleMoney, and the other
            // affected records are shifted here.
            return UpdateBecauseChange(Id);
        }
    }
}
