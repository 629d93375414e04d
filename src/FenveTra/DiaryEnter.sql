-- 日常收支的数据库：表 DiaryEnter 和 DiaryEnterService 调用的存储过程（T-SQL，各批以 go 分开）
drop table if exists DiaryEnter;
create table DiaryEnter
(
    ID int identity(1,1) primary key,
    CreateTime datetime not null,
    IncomeOrExpense nvarchar(10) not null,
    Money decimal(18,2) not null,
    Category nvarchar(50),
    Introduce nvarchar(200),
    Balance decimal(18,2) not null
);
go
create or alter procedure usp_diaryenter_select
as
    select ID, CreateTime, IncomeOrExpense, Money, Category, Introduce, Balance from DiaryEnter order by ID;
go
create or alter procedure usp_diaryenter_insert
    @createTime datetime, @incomeOrExpense nvarchar(10), @money decimal(18,2), @category nvarchar(50), @introduce nvarchar(200), @balance decimal(18,2)
as
    insert into DiaryEnter(CreateTime, IncomeOrExpense, Money, Category, Introduce, Balance)
    values(@createTime, @incomeOrExpense, @money, @category, @introduce, @balance);
go
create or alter procedure usp_diaryenter_delete
    @ID int
as
    delete from DiaryEnter where ID = @ID;
go
create or alter procedure usp_diaryenter_update
    @id int, @incomeOrExpense nvarchar(10), @money decimal(18,2), @category nvarchar(50), @introduce nvarchar(200), @balance decimal(18,2)
as
    update DiaryEnter set IncomeOrExpense = @incomeOrExpense, Money = @money, Category = @category, Introduce = @introduce, Balance = @balance
    where ID = @id;
go
