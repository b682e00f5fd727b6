-- 下载系统的表 P_QZ_D1（aspxos_down.cs 读写；AspxOS_Admin.CreateTables.cs 的 D2_2_4 建表程序里没有它）。
-- SQL Server 的建库脚本：新建数据库后运行一次（与 D2_2_4 所建的 32 个表同一写法）。
-- 本地的 SQL Server 替身（stubs/SqlServer）把本目录的脚本当作 model 库：每个新建的数据库都先运行它们。
CREATE TABLE [dbo].[P_QZ_D1] (
	[D1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,
	[B1_ID] [decimal](18, 0) NULL ,
	[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_4] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_5] [int] NULL ,
	[D1_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_7] [datetime] NULL ,
	[D1_8] [datetime] NULL ,
	[D1_9] [int] NULL ,
	[D1_10] [int] NULL ,
	[D1_11] [int] NULL ,
	[D1_12] [int] NULL ,
	[D1_13] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_14] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_15] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_16] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_17] [int] NULL ,
	[D1_18] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,
	[D1_19] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL 
) ON [PRIMARY]
