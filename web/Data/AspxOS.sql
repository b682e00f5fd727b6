-- AspxOS 免费版的种子数据库（Access 库 Data/#AspxOS.MDB 的内容，由 stubs/Jet 以 SQLite 文件保存）。
-- 用法：sqlite3 'web/Data/#AspxOS.MDB' < web/Data/AspxOS.sql
-- 表结构照抄 AspxOS_Admin.2.cs 的 D2_2_4（32 个表，列序与类型名不变），另加 aspxos_down.cs 使用的 P_QZ_D1。
-- IDENTITY 的 ID 列为 INTEGER PRIMARY KEY AUTOINCREMENT；字符列 COLLATE NOCASE；日期以 'yyyy-MM-dd HH:mm:ss' 文本保存。

BEGIN TRANSACTION;

-- 表结构
CREATE TABLE P_QZ_B1 (B1_ID INTEGER PRIMARY KEY AUTOINCREMENT, SubID decimal(18,0), B1_1 nvarchar(20) COLLATE NOCASE, B1_2 int, B1_3 nvarchar(1) COLLATE NOCASE, B1_4 nvarchar(1) COLLATE NOCASE, B1_5 nvarchar(8) COLLATE NOCASE);
CREATE TABLE P_QZ_B2 (B2_ID INTEGER PRIMARY KEY AUTOINCREMENT, B6_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, B6_1 datetime, B6_14 nvarchar(100) COLLATE NOCASE, B6_15 text COLLATE NOCASE);
CREATE TABLE P_QZ_B3 (B6_ID decimal(18,0) NOT NULL, SubID decimal(18,0), B1_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, U1_1_2 nvarchar(20) COLLATE NOCASE, B6_1 datetime, B6_2 datetime, B6_3 int, B6_3_2 int, B6_4 nvarchar(1) COLLATE NOCASE, B6_5 nvarchar(2) COLLATE NOCASE, B6_6 nvarchar(20) COLLATE NOCASE, B6_7 nvarchar(2) COLLATE NOCASE, B6_8 datetime, B6_9 nvarchar(1) COLLATE NOCASE, B6_10 nvarchar(1) COLLATE NOCASE, B6_11 nvarchar(1) COLLATE NOCASE, B6_12 int, B6_13 nvarchar(20) COLLATE NOCASE, B6_14 nvarchar(50) COLLATE NOCASE, B6_15 nvarchar(255) COLLATE NOCASE, B6_16 nvarchar(40) COLLATE NOCASE, B6_17 int, B6_18 nvarchar(7) COLLATE NOCASE, B6_19 nvarchar(50) COLLATE NOCASE, B6_20 nvarchar(1) COLLATE NOCASE, B6_21 nvarchar(1) COLLATE NOCASE);
CREATE TABLE P_QZ_B4 (B4_ID INTEGER PRIMARY KEY AUTOINCREMENT, B1_ID text COLLATE NOCASE, U1_1 nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_B5 (B5_ID INTEGER PRIMARY KEY AUTOINCREMENT, B6_ID decimal(18,0), B5_1 text COLLATE NOCASE);
CREATE TABLE P_QZ_B6 (B6_ID INTEGER PRIMARY KEY AUTOINCREMENT, SubID decimal(18,0), B1_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, U1_1_2 nvarchar(20) COLLATE NOCASE, B6_1 datetime, B6_2 datetime, B6_3 int, B6_3_2 int, B6_4 nvarchar(1) COLLATE NOCASE, B6_5 nvarchar(2) COLLATE NOCASE, B6_6 nvarchar(20) COLLATE NOCASE, B6_7 nvarchar(2) COLLATE NOCASE, B6_8 datetime, B6_9 nvarchar(1) COLLATE NOCASE, B6_10 nvarchar(1) COLLATE NOCASE, B6_11 nvarchar(1) COLLATE NOCASE, B6_12 int, B6_13 nvarchar(20) COLLATE NOCASE, B6_14 nvarchar(50) COLLATE NOCASE, B6_15 nvarchar(255) COLLATE NOCASE, B6_16 nvarchar(40) COLLATE NOCASE, B6_17 int, B6_18 nvarchar(7) COLLATE NOCASE, B6_19 nvarchar(50) COLLATE NOCASE, B6_20 nvarchar(1) COLLATE NOCASE, B6_21 nvarchar(1) COLLATE NOCASE);
CREATE TABLE P_QZ_B7 (B7_ID INTEGER PRIMARY KEY AUTOINCREMENT, ID decimal(18,0), B7_1 nvarchar(3500) COLLATE NOCASE, B7_2 nvarchar(1) COLLATE NOCASE, B7_3 nvarchar(2) COLLATE NOCASE);
CREATE TABLE P_QZ_B8 (B8_ID INTEGER PRIMARY KEY AUTOINCREMENT, ID decimal(18,0), B8_1 int, U1_1 nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_B9 (B9_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, B9_1 nvarchar(100) COLLATE NOCASE, B9_2 nvarchar(20) COLLATE NOCASE, B9_3 nvarchar(2) COLLATE NOCASE, B9_4 datetime, B9_5 nvarchar(1) COLLATE NOCASE);
CREATE TABLE P_QZ_B10 (B10_ID INTEGER PRIMARY KEY AUTOINCREMENT, B10_1 int, B10_2 nvarchar(2) COLLATE NOCASE, B10_3 nvarchar(2) COLLATE NOCASE, B10_4 int, B10_5 int, B10_6 int);
CREATE TABLE P_QZ_B11 (B11_ID INTEGER PRIMARY KEY AUTOINCREMENT, B1_ID decimal(18,0), B11_1 nvarchar(30) COLLATE NOCASE, B11_2 text COLLATE NOCASE, B11_3 datetime, U1_1 nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_MB (MB_ID INTEGER PRIMARY KEY AUTOINCREMENT, M1_1 nvarchar(2) COLLATE NOCASE, M1_2 nvarchar(2) COLLATE NOCASE, M1_3 nvarchar(20) COLLATE NOCASE, M1_4 nvarchar(1) COLLATE NOCASE, M1_5 text COLLATE NOCASE);
CREATE TABLE P_QZ_S1 (S1_ID INTEGER PRIMARY KEY AUTOINCREMENT, S1_1 nvarchar(8) COLLATE NOCASE, S1_2 text COLLATE NOCASE);
CREATE TABLE P_QZ_U1 (U1_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U1_2 nvarchar(20) COLLATE NOCASE, U1_3 nvarchar(50) COLLATE NOCASE, U1_4 datetime, U1_5 nvarchar(50) COLLATE NOCASE, U1_6 datetime, U1_7 nvarchar(40) COLLATE NOCASE, U1_8 nvarchar(1) COLLATE NOCASE, U1_9 nvarchar(1) COLLATE NOCASE, U1_10 nvarchar(60) COLLATE NOCASE, U1_11 nvarchar(250) COLLATE NOCASE, U1_12 nvarchar(20) COLLATE NOCASE, U1_13 nvarchar(50) COLLATE NOCASE, U1_14 numeric(18,0), U1_15 numeric(18,0), U1_16 numeric(18,0), U1_17 numeric(18,0), U1_18 numeric(18,0), U1_19 numeric(18,0), U1_20 nvarchar(50) COLLATE NOCASE, U1_21 nvarchar(1) COLLATE NOCASE, U1_22 nvarchar(1) COLLATE NOCASE, U1_23 nvarchar(8) COLLATE NOCASE, U1_24 int, U1_25 datetime, U1_26 int, U1_27 int, U1_28 int, U1_29 float, U1_30 float, U1_31 float);
CREATE TABLE P_QZ_U1_1 (ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U1_2 nvarchar(20) COLLATE NOCASE, U1_3 nvarchar(50) COLLATE NOCASE, U1_4 nvarchar(2) COLLATE NOCASE);
CREATE TABLE P_QZ_U2 (U2_ID INTEGER PRIMARY KEY AUTOINCREMENT, U2_1 nvarchar(16) COLLATE NOCASE, U2_2 datetime);
CREATE TABLE P_QZ_U3 (U3_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(50) COLLATE NOCASE, U3_1 nvarchar(3) COLLATE NOCASE, U3_2 nvarchar(50) COLLATE NOCASE);
CREATE TABLE P_QZ_U4 (U4_ID INTEGER PRIMARY KEY AUTOINCREMENT, SubID nvarchar(50) COLLATE NOCASE, U1_1 nvarchar(20) COLLATE NOCASE, U4_1 nvarchar(100) COLLATE NOCASE, U4_2 nvarchar(50) COLLATE NOCASE);
CREATE TABLE P_QZ_U5 (U5_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U5_1 nvarchar(50) COLLATE NOCASE, U5_2 nvarchar(50) COLLATE NOCASE, U5_3 nvarchar(250) COLLATE NOCASE);
CREATE TABLE P_QZ_U6 (U6_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U6_1 nvarchar(100) COLLATE NOCASE, U6_2 text COLLATE NOCASE, U6_3 datetime);
CREATE TABLE P_QZ_U7 (U7_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U7_1 nvarchar(100) COLLATE NOCASE, U7_2 text COLLATE NOCASE, U7_3 nvarchar(1) COLLATE NOCASE, U7_4 nvarchar(1) COLLATE NOCASE, U7_5 datetime, U7_6 nvarchar(1) COLLATE NOCASE, U1_1_2 nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_U8 (U8_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE NOT NULL, U8_1 nvarchar(3) COLLATE NOCASE, U8_2 nvarchar(50) COLLATE NOCASE);
CREATE TABLE P_QZ_U9 (U9_ID INTEGER PRIMARY KEY AUTOINCREMENT, U1_1 nvarchar(20) COLLATE NOCASE, U1_1_2 nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_BT1 (BT1_ID INTEGER PRIMARY KEY AUTOINCREMENT, B1_ID decimal(18,0), BT1_1 nvarchar(20) COLLATE NOCASE, BT1_2 nvarchar(50) COLLATE NOCASE, BT1_3 text COLLATE NOCASE);
CREATE TABLE P_QZ_W1 (W1_ID INTEGER PRIMARY KEY AUTOINCREMENT, W1_1 nvarchar(20) COLLATE NOCASE, W1_2 nvarchar(8) COLLATE NOCASE, W1_3 nvarchar(1) COLLATE NOCASE, W1_4 text COLLATE NOCASE);
CREATE TABLE P_QZ_W2 (W2_ID INTEGER PRIMARY KEY AUTOINCREMENT, W2_1 nvarchar(50) COLLATE NOCASE, W2_2 nvarchar(250) COLLATE NOCASE, W2_3 nvarchar(1) COLLATE NOCASE, W2_4 nvarchar(1) COLLATE NOCASE, W2_5 int);
CREATE TABLE P_QZ_FTP (FTP_ID INTEGER PRIMARY KEY AUTOINCREMENT, SubID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, FTP1_1 int, FTP1_2 int, FTP1_3 datetime, FTP1_4 nvarchar(1) COLLATE NOCASE, FTP1_5 nvarchar(250) COLLATE NOCASE, FTP1_6 nvarchar(1) COLLATE NOCASE, D nvarchar(20) COLLATE NOCASE);
CREATE TABLE P_QZ_B12 (B12_ID INTEGER PRIMARY KEY AUTOINCREMENT, B1_ID decimal(18,0), B6_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, B12_1 nvarchar(250) COLLATE NOCASE, B12_2 datetime);
CREATE TABLE P_QZ_B13 (B13_ID INTEGER PRIMARY KEY AUTOINCREMENT, B13_1 nvarchar(50) COLLATE NOCASE, B13_2 nvarchar(3) COLLATE NOCASE, B13_3 int);
CREATE TABLE P_QZ_B14 (B14_ID INTEGER PRIMARY KEY AUTOINCREMENT, B14_1 nvarchar(3) COLLATE NOCASE, B14_2 nvarchar(250) COLLATE NOCASE, B14_3 datetime);
CREATE TABLE P_QZ_B15 (B15_ID INTEGER PRIMARY KEY AUTOINCREMENT, B6_ID decimal(18,0), SubID decimal(18,0), B1_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, U1_1_2 nvarchar(20) COLLATE NOCASE, B6_1 datetime, B6_2 datetime, B6_3 int, B6_3_2 int, B6_4 nvarchar(1) COLLATE NOCASE, B6_5 nvarchar(2) COLLATE NOCASE, B6_6 nvarchar(20) COLLATE NOCASE, B6_7 nvarchar(2) COLLATE NOCASE, B6_8 datetime, B6_9 nvarchar(1) COLLATE NOCASE, B6_10 nvarchar(1) COLLATE NOCASE, B6_13 nvarchar(20) COLLATE NOCASE, B6_14 nvarchar(50) COLLATE NOCASE, B6_16 nvarchar(40) COLLATE NOCASE, B6_17 int, B6_18 nvarchar(7) COLLATE NOCASE, B6_19 nvarchar(50) COLLATE NOCASE, B6_20 nvarchar(1) COLLATE NOCASE, B6_21 nvarchar(1) COLLATE NOCASE);
CREATE TABLE P_QZ_SJ (SJ_ID INTEGER PRIMARY KEY AUTOINCREMENT, ID decimal(18,0), SJ_1 nvarchar(4) COLLATE NOCASE, SJ_2 nvarchar(3) COLLATE NOCASE, SJ_3 nvarchar(20) COLLATE NOCASE, SJ_4 datetime, SJ_5 nvarchar(50) COLLATE NOCASE);
CREATE TABLE P_QZ_D1 (D1_ID INTEGER PRIMARY KEY AUTOINCREMENT, B1_ID decimal(18,0), U1_1 nvarchar(20) COLLATE NOCASE, D1_1 nvarchar(100) COLLATE NOCASE, D1_2 nvarchar(20) COLLATE NOCASE, D1_3 nvarchar(20) COLLATE NOCASE, D1_4 nvarchar(20) COLLATE NOCASE, D1_5 int, D1_6 nvarchar(20) COLLATE NOCASE, D1_7 datetime, D1_8 datetime, D1_9 int, D1_10 int, D1_11 int, D1_12 int, D1_13 nvarchar(50) COLLATE NOCASE, D1_14 nvarchar(250) COLLATE NOCASE, D1_15 nvarchar(250) COLLATE NOCASE, D1_16 nvarchar(1) COLLATE NOCASE, D1_17 int, D1_18 nvarchar(1) COLLATE NOCASE, D1_19 nvarchar(250) COLLATE NOCASE);
-- 基本参数 P_QZ_S1（S1_1 键，S1_2 值；数值默认值取自 AspxOS_Admin.7.cs 的参数表单）
INSERT INTO P_QZ_S1 (S1_1, S1_2) VALUES
 ('0', '网站门户'),
 ('8', '<table width="100%" cellspacing=0 cellpadding=4 bgcolor="#688BC3"><tr><td style="color:#ffffff;font-size:12px"><b>网站门户</b>&nbsp;&nbsp;<a style="color:#ffffff" href="index.aspx">首页</a> | <a style="color:#ffffff" href="AspxOS_User.aspx">会员中心</a> | <a style="color:#ffffff" href="AspxOS_BBS.aspx">社区论坛</a> | <a style="color:#ffffff" href="AspxOS_Down.aspx">下载中心</a></td></tr></table>'),
 ('9_33', '<script type="text/javascript">var AspxOS_Common=1;</script>'),
 ('9_1', '1234'),
 ('9_3', '365'), ('9_4', '18'), ('9_5', '72'), ('9_6', '18'), ('9_7', '18'),
 ('9_8', '2'), ('9_9', '10'), ('9_10', '30'), ('9_11', '10'),
 ('9_12', '18'), ('9_13', '18'), ('9_14', '500'), ('9_15', '500'), ('9_16', '5000'), ('9_17', '100'), ('9_18', '2000'),
 ('9_22', '平民,新兵,列兵,上等兵,下士,中士,上士,准尉,少尉,中尉,上尉,大尉,少校,中校,上校,大校,少将,中将,上将,大将,元帅,大元帅'),
 ('9_25', '1'), ('9_26', '0'), ('9_27', '20'), ('9_28', '360'), ('9_29', '1'), ('9_31', '3'), ('9_32', '1'),
 ('10_1', '1'), ('10_2', '1'), ('10_3', '1'), ('10_4', '10'), ('10_5', '5'), ('10_6', '5'), ('10_8_2', '8'),
 ('12_9', '200');

-- 模版 P_QZ_MB
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5) VALUES
 ('I', '02', '导航链接', 'Y', '<table width="100%" cellspacing=0 cellpadding=3 bgcolor="#f0f0f0"><tr><td style="font-size:12px"><a href="AspxOS_Home.aspx?A=index">网站首页</a> | <a href="AspxOS_User.aspx?A=D1_1_4">会员登陆</a> | <a href="AspxOS_User.aspx?A=D1_1_1">注册帐号</a> | <a href="AspxOS_BBS.aspx">论坛首页</a> | <a href="AspxOS_Down.aspx">软件下载</a></td></tr></table>');

-- 网页 P_QZ_W1（AspxOS_Home.aspx?A=index）
INSERT INTO P_QZ_W1 (W1_1, W1_2, W1_3, W1_4) VALUES
 ('网站首页', 'index', 'Y', '<style>body,td{font-size:12px}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=12><tr><td>欢迎光临本站！这里有会员中心、社区论坛和下载中心，注册帐号后即可参与交流。</td></tr></table>');

COMMIT;

-- ===== member templates (U/..) =====


-- ===== forum templates and boards (B/..) =====


-- ===== admin console =====


-- ===== downloads (D/..) =====

