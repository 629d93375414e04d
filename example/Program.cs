// 示例：像前端那样调用 DiaryEnterManager 的每项功能，并打印返回的结果
using System;
using System.Collections.Generic;
using DalvoLin;
using VelteRia;

namespace Example
{
    class Program
    {
        /// <summary>
        /// Main and both Print overloads share this one manager.
        /// </summary>
        static DiaryEnterManager manager = new DiaryEnterManager();

        static void Main()
        {
            // The database is rebuilt before anything else. The IDs 1 to 4 used below assume the
            // four inserts are numbered from 1.
            Database.Create();

            // The last argument is the balance before this entry, read with EndMoney(). Traced
            // through the tests' rules, income adds and expense subtracts, so the four balances
            // are 100, 70, 50 and 100.
            manager.InsertDiaryEnter(new DateTime(2026, 12, 1), "收入", 100, "工资", "十二月工资", manager.EndMoney());
            manager.InsertDiaryEnter(new DateTime(2026, 12, 2), "支出", 30, "餐饮", "午饭", manager.EndMoney());
            manager.InsertDiaryEnter(new DateTime(2026, 12, 3), "支出", 20, "交通", "地铁", manager.EndMoney());
            manager.InsertDiaryEnter(new DateTime(2026, 12, 4), "收入", 50, "红包", "生日", manager.EndMoney());
            Print("添加四条记录后");

            Console.WriteLine("查找 ID 2：");
            Print(manager.getDiaryEnterById(2));

            // Turning income 100 into expense 10 moves this and every later balance by -110,
            // giving -10, -40, -60 and -10. Deleting ID 3 below then adds its 20 back to the later
            // row: -10, -40, -10.
            Console.WriteLine("修改 ID 1（收入 100 改为 支出 10）：" + manager.UpdateDiaryEnterById(1, "支出", 10, "工资", "改为支出"));
            Print("修改后");

            Console.WriteLine("删除 ID 3：" + manager.DeleteDiaryEnterById(3));
            Print("删除后");

            Console.WriteLine("当前余额 EndMoney()：" + manager.EndMoney());
            Console.WriteLine("ID 4 之前的余额 EndMoney(4)：" + manager.EndMoney(4));
        }

        static void Print(string title)
        {
            Console.WriteLine(title + "：");
            // The tests show getAllDiaryEnter gives null rather than an empty list when the table
            // has no rows. Here rows always exist by the time Print runs.
            List<DiaryEnter> all = manager.getAllDiaryEnter();
            foreach (DiaryEnter diary in all)
            {
                Print(diary);
            }
        }

        static void Print(DiaryEnter diary)
        {
            // The yyyy-MM-dd format prints only the date part of _CreateTime.
            Console.WriteLine("  {0} {1:yyyy-MM-dd} {2} {3} {4} {5} 余额 {6}", diary._ID, diary._CreateTime, diary._IncomeOrExpense, diary._Money, diary._Category, diary._Introduce, diary._Balance);
        }
    }
}
