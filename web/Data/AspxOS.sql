-- AspxOS 免费版的种子数据库（Access 库 Data/#AspxOS.MDB 的内容，由 stubs/Jet 以 SQLite 文件保存）。
-- 用法：sqlite3 'web/Data/#AspxOS.MDB' < web/Data/AspxOS.sql
-- 表结构照抄 AspxOS_Admin.CreateTables.cs 的 D2_2_4（32 个表，列序与类型名不变），另加 aspxos_down.cs 使用的 P_QZ_D1。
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
-- 基本参数 P_QZ_S1（S1_1 键，S1_2 值；数值默认值取自 AspxOS_Admin.SettingForm.cs 的参数表单）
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
-- 会员系统的模版（AspxOS_User.aspx 和 AspxOS_UpLoad.aspx 读取），每个模版含其处理程序读取的表单字段和分割标记
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5) VALUES
 ('U', '00', '上传页的CSS', 'Y', '<html><head><meta http-equiv=Content-Type content="text/html; charset=utf-8"><style>body,td,input{font-size:12px;margin:0}</style></head><body>'),
 ('U', '02', '导航模版', 'Y', '<style>body,td,input,select,textarea{font-size:12px} .c1{background:#ffffff} .c2{background:#f4f7fb} .c12_1{background:#ffffff} .c12_2{background:#f4f7fb} .T{background:#688BC3;color:#fff;font-weight:bold}</style>
<table width="100%" cellspacing=0 cellpadding=3 bgcolor="#eef2f8"><tr><td>会员中心：
<a href="AspxOS_User.aspx?A=D1_1_3">我的资料</a> | <a href="AspxOS_User.aspx?A=D1_2">修改资料</a> | <a href="AspxOS_User.aspx?A=D1_3">修改密码</a> |
<a href="AspxOS_User.aspx?A=D1_4">社区信箱</a> | <a href="AspxOS_User.aspx?A=D1_5">网址收藏</a> | <a href="AspxOS_User.aspx?A=D1_6">通讯录</a> |
<a href="AspxOS_User.aspx?A=D1_7">记事本</a> | <a href="AspxOS_User.aspx?A=LookOnline">在线会员</a> | <a href="AspxOS_User.aspx?A=LookOnline_Guest">在线游客</a> |
<a href="AspxOS_User.aspx?A=D1_1_4">登陆</a> | <a href="AspxOS_User.aspx?A=D1_1_1">注册</a> | <a href="AspxOS_User.aspx?A=D1_1_6">退出</a></td></tr></table>'),
 ('U', '1', '申请帐号', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=12><tr><td><b>申请帐号</b><br><br>注册成为本站会员后，可以使用社区信箱、网址收藏、通讯录、记事本，并参与论坛交流。<br><br>
<a href="AspxOS_User.aspx?A=D1_1_1">我同意，马上注册</a> &nbsp; <a href="AspxOS_User.aspx?A=D1_1_4">已有帐号，登陆</a></td></tr></table>'),
 ('U', '2', '会员注册', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=6><tr><td class=T colspan=2>会员注册</td></tr>
<form name=L method=post action="AspxOS_User.aspx?A=D1_1_2" target=temp onsubmit="return ck()">
<tr><td align=right width=120>登陆帐号：</td><td><input name=LoginName maxlength=20> （3-20个字）</td></tr>
<tr><td align=right>登陆密码：</td><td><input type=password name=LoginPwd maxlength=20></td></tr>
<tr><td align=right>确认密码：</td><td><input type=password name=LoginPwd2 maxlength=20></td></tr>
<tr><td align=right>电子邮箱：</td><td><input name=EMail maxlength=50> （找回密码时使用）</td></tr>
<tr><td align=right>手机号码：</td><td><input name=CName maxlength=20></td></tr>
<tr><td align=right>性别：</td><td><input type=radio name=Sex value=1 checked>男 <input type=radio name=Sex value=2>女</td></tr>
<tr><td></td><td><input type=submit value=" 注 册 "></td></tr></form></table>'),
 ('U', '2A', '会员注册2', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=12><tr><td><b>会员注册</b><br><br>现在是暂停注册的时间（每天的 <!--时间范围--> 点），请在其他时间再来注册。</td></tr></table>'),
 ('U', '3', '会员登陆', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=6><tr><td class=T colspan=2>会员登陆</td></tr>
<form name=L method=post action="AspxOS_User.aspx?A=D1_1_5" onsubmit="return ck()">
<tr><td align=right width=120>登陆帐号：</td><td><input name=LoginName maxlength=20></td></tr>
<tr><td align=right>登陆密码：</td><td><input type=password name=LoginPwd maxlength=20></td></tr>
<tr><td align=right>保存登陆：</td><td><select name=Cook><option value=0>不保存</option><option value=1>一天</option><option value=30>一个月</option><option value=365>一年</option></select>
<input type=checkbox name=Hidden value=Y>隐身登陆<input type=hidden name=GoToBack value=""></td></tr>
<tr><td></td><td><input type=submit value=" 登 陆 "> &nbsp; <a href="AspxOS_User.aspx?A=D1_1_1">注册帐号</a> | <a href="AspxOS_User.aspx?A=D1_3_2">忘记密码</a></td></tr></form></table>'),
 ('U', '4', '会员资料', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=3>会员资料</td></tr>
<tr><td align=right width=120>帐号：</td><td><!--帐号--> &nbsp; 等级：<!--等级--> <!--等级称号--> &nbsp; <a href="AspxOS_User.aspx?A=D1_8&Friend=<!--帐号-->" target=temp>加为好友</a></td><td rowspan=8 align=center><!--头像--></td></tr>
<tr><td align=right>手机：</td><td><!--手机--></td></tr>
<tr><td align=right>性别：</td><td><!--性别--></td></tr>
<tr><td align=right>邮箱：</td><td><!--邮箱--></td></tr>
<tr><td align=right>注册时间：</td><td><!--注册时间--></td></tr>
<tr><td align=right>上次活动时间：</td><td><!--上次活动时间--></td></tr>
<tr><td align=right>上次登陆IP：</td><td><!--上次登陆IP--> （<!--登陆方式-->）</td></tr>
<tr><td align=right>联络方式：</td><td><!--联络方式1--> <!--联络方式2--></td></tr>
<tr><td align=right>发贴：</td><td colspan=2>发贴总数 <!--发贴总数-->，精华总数 <!--精华总数-->，被删贴数 <!--被删贴数--></td></tr>
<tr><td align=right>积分：</td><td colspan=2>积分 <!--积分-->，专家分 <!--专家分-->，信用值 <!--信用值-->，在线积分 <!--在线积分-->，积分池 <!--积分池--></td></tr>
<tr><td align=right>等级分：</td><td colspan=2><!--等级分-->（升级需要 <!--升级级分-->）</td></tr>
<tr><td align=right>财富：</td><td colspan=2>银砂 <!--银砂-->，金砂 <!--金砂-->，总存款 <!--总存款-->，冻结款 <!--冻结款-->，累计支出 <!--累计支出--></td></tr>
<tr><td align=right>签名：</td><td colspan=2><!--签名--></td></tr>
<tr><td align=right>积分池转换：</td><td colspan=2>可转积分 <!--可转积分--> <!--时间距离--></td></tr></table><iframe name=temp src=temp.aspx width=0 height=0 frameborder=0></iframe>'),
 ('U', '5', '修改资料', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=2>修改资料（<!--帐号-->）</td></tr>
<form name=Reg method=post action="AspxOS_User.aspx?A=D1_2_1">
<tr><td align=right width=120>当前头像：</td><td><img name=SelPic src="<!--头像编号-->"> <!--头像--></td></tr>
<tr><td align=right>系统头像：</td><td><img name=LookPic src="face/10000.gif"> <input type=hidden name=Face value="<!--头像编号-->">
<input type=hidden name=NowP value=10000> <input type=hidden name=F1 value="face/10001.gif"><input type=hidden name=F2 value="face/10002.gif"><input type=hidden name=F3 value="face/10003.gif"><input type=hidden name=F4 value="face/10004.gif"><input type=hidden name=F5 value="face/10005.gif"><input type=hidden name=F6 value="face/10006.gif"><br>
<a href="javascript:SF(&quot;F1&quot;)"><img name=F1 src="face/10001.gif" border=0></a><a href="javascript:SF(&quot;F2&quot;)"><img name=F2 src="face/10002.gif" border=0></a><a href="javascript:SF(&quot;F3&quot;)"><img name=F3 src="face/10003.gif" border=0></a><a href="javascript:SF(&quot;F4&quot;)"><img name=F4 src="face/10004.gif" border=0></a><a href="javascript:SF(&quot;F5&quot;)"><img name=F5 src="face/10005.gif" border=0></a><a href="javascript:SF(&quot;F6&quot;)"><img name=F6 src="face/10006.gif" border=0></a><br>
<a href="javascript:AddP(&quot;Jian&quot;)">上一页</a> 第<input name=AddNum value=1 size=3>页 <input type=button value=GO onclick="ck2()"> <a href="javascript:AddP(&quot;Jia&quot;)">下一页</a></td></tr>
<tr><td align=right>上传头像：</td><td><img name=LookPicUP src="face/10000.gif"> <iframe src="AspxOS_UpLoad.aspx?A=User" width=360 height=40 frameborder=0 scrolling=no></iframe><br><span id=S10_8></span></td></tr>
<tr><td align=right>使用头像：</td><td><span id=SelPicHTML></span></td></tr>
<tr><td align=right>签名：</td><td><textarea name=U1_11 cols=60 rows=4><!--签名--></textarea></td></tr>
<tr><td align=right>联络方式1：</td><td><input name=U1_12 value="<!--联络方式1-->" maxlength=20></td></tr>
<tr><td align=right>联络方式2：</td><td><input name=U1_13 value="<!--联络方式2-->" maxlength=50></td></tr>
<tr><td></td><td><input type=submit value=" 保 存 "></td></tr></form></table>'),
 ('U', '6', '修改资料2', 'Y', '<!--修改资料的附加说明：头像上传后需要管理员审核-->'),
 ('U', '7', '修改密码', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=2>修改密码</td></tr>
<form name=L method=post action="AspxOS_User.aspx?A=D1_3_1" onsubmit="return ck()"><input type=hidden name=GoToBack value="">
<tr><td align=right width=120>登陆帐号：</td><td><input name=LoginName maxlength=20></td></tr>
<tr><td align=right>原来的密码：</td><td><input type=password name=LoginPwd></td></tr>
<tr><td align=right>新的密码：</td><td><input type=password name=NewLoginPwd></td></tr>
<tr><td align=right>确认新密码：</td><td><input type=password name=NewLoginPwd2></td></tr>
<tr><td></td><td><input type=submit value=" 修 改 "></td></tr></form></table>'),
 ('U', '8', '找回密码', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=2>找回密码（第一步：把执行号发到注册时的邮箱）</td></tr>
<form name=L method=post action="AspxOS_User.aspx?A=D1_3_3" onsubmit="return ck()"><input type=hidden name=GoToBack value="">
<tr><td align=right width=120>登陆帐号：</td><td><input name=LoginName maxlength=20> <input type=submit value=" 发 送 "></td></tr></form></table>'),
 ('U', '9', '找回密码2', 'Y', '<table width="100%" cellpadding=5><tr><td class=T colspan=2>找回密码（第二步：按邮件中的执行号和原密码的乱码设置新密码）</td></tr>
<form name=L2 method=post action="AspxOS_User.aspx?A=D1_3_4" onsubmit="return ck2()"><input type=hidden name=GoToBack value="">
<tr><td align=right width=120>登陆帐号：</td><td><input name=LoginName maxlength=20></td></tr>
<tr><td align=right>执行号：</td><td><input name=U1_23 maxlength=8></td></tr>
<tr><td align=right>原密码的乱码：</td><td><input name=LoginPwd size=40></td></tr>
<tr><td align=right>新的密码：</td><td><input type=password name=NewLoginPwd></td></tr>
<tr><td align=right>确认新密码：</td><td><input type=password name=NewLoginPwd2></td></tr>
<tr><td></td><td><input type=submit value=" 重 置 "></td></tr></form></table>'),
 ('U', '10', '社区信箱', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T>社区信箱：<a style="color:#fff" href="AspxOS_User.aspx?A=D1_4">收件箱</a> | <a style="color:#fff" href="AspxOS_User.aspx?A=D1_4_8">已发送</a> | <a style="color:#fff" href="AspxOS_User.aspx?A=D1_4_7">已删除</a> | <a style="color:#fff" href="javascript:CO(&quot;SE&quot;)">写信</a></td></tr></table>
<div id=SE><table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_4_1" onsubmit="return ck()"><input type=hidden name=U1_1 value="">
<tr><td align=right width=120>收信人帐号：</td><td><input name=U1_1_2 maxlength=20> <select name=friend onchange="MF()"><option value="">好友名单</option><!--好友名单--></select></td></tr>
<tr><td align=right>标题：</td><td><input name=U7_1 size=60 maxlength=100></td></tr>
<tr><td align=right>内容：</td><td><textarea name=U7_2 cols=60 rows=6></textarea></td></tr>
<tr><td></td><td><input type=submit value=" 发 送 "></td></tr></form></table></div>
<table width="100%" cellspacing=1 cellpadding=4><form name=L2 method=post action="AspxOS_User.aspx" onsubmit="CZ();return false;"><input type=hidden name=A value="D1_4">
<tr class=T><td width=28>选</td><td width=30>状态</td><td>标题</td><td width=120>发信人</td><td width=150>时间</td></tr>
<!--信件列表--><tr class=c<!--CSS变换号-->><td><input type=checkbox name=SelID value="<!--信件编号-->"></td><td><!--信件状态--></td><td><a href="AspxOS_User.aspx?A=D1_4_6&ID=<!--信件编号-->"><!--信件标题--></a></td><td><!--发信人--></td><td><!--发信时间--></td></tr>
<!--信件列表--><tr><td colspan=5><input type=checkbox name=All onclick="Sel()">全选 &nbsp; <input type=radio name=MySel value="Del">删 除 &nbsp; <input type=submit value=" 执行命令 "></td></tr>
<!--信件列表--></form></table>'),
 ('U', '12', '信件阅读', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=2>信件阅读 &nbsp; <a style="color:#fff" href="AspxOS_User.aspx?A=D1_4">返回收件箱</a></td></tr>
<tr><td align=right width=120>标题：</td><td><!--信件标题--></td></tr>
<tr><td align=right>发信人：</td><td><!--发信人--> &nbsp; <!--发信日期--></td></tr>
<tr><td align=right valign=top>内容：</td><td><!--信件内容--></td></tr>
<tr><td></td><td><a href="javascript:HF()">回复</a></td></tr></table>
<div id=SE style="display:none"><table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_4_1" onsubmit="return ck()">
<tr><td align=right width=120>收信人帐号：</td><td><input name=U1_1_2 maxlength=20></td></tr>
<tr><td align=right>标题：</td><td><input name=U7_1 size=60 maxlength=100></td></tr>
<tr><td align=right>内容：</td><td><textarea name=U7_2 cols=60 rows=6></textarea></td></tr>
<tr><td></td><td><input type=submit value=" 发 送 "></td></tr></form></table></div>'),
 ('U', '13', '网址收藏', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx"><input type=hidden name=A value="D1_5"><input type=hidden name=U1_1 value=""><input type=hidden name=LookNBID value="">
<tr><td class=T colspan=2>网址收藏</td></tr>
<tr><td align=right width=120>网站分类：</td><td><select name=U4_1_2><!--网站分类--></select>
新名称 <input name=NewU4_1 size=12 maxlength=50> <input type=button value="改名" onclick="AddC()"> <input type=button value="删除这个分类" onclick="AddD()"></td></tr>
<tr><td align=right>收藏网站：</td><td>网址 <input name=U4_1 value="http://" size=30> 名称 <input name=U4_2 size=16> <input type=button value="加入所选分类" onclick="AddU()"></td></tr>
<tr><td align=right>新建分类：</td><td><input name=U4_1N size=16 maxlength=50> <input type=button value="新建" onclick="AddN()"></td></tr>
<tr><td align=right>查看分类：</td><td><select name=LookUrlNB onchange="GoToSel()"><option value="ALL">全部网站</option><!--网站分类--></select></td></tr></form></table>
<table width="100%" cellspacing=1 cellpadding=4><form name=L2 method=post action="AspxOS_User.aspx" onsubmit="CZ();return false;"><input type=hidden name=A value="D1_5">
<!--网址列表--><td width="25%"><input type=checkbox name=SelID value="<!--网址编号-->"><a href="<!--网站网址-->" target=_blank><!--网站名称--></a></td>
<!--网址列表--></form></table>'),
 ('U', '14', '翻页模版', 'Y', '<table width="100%" cellspacing=0 cellpadding=4><form method=get action="<!--翻页页面-->"><tr><td align=right>共<!--记录总数-->条 每页<!--每页数量-->条 第<!--当前页数-->/<!--总页数-->页
<a href="<!--首页地址-->">首页</a> <a href="<!--上页地址-->">上一页</a> <a href="<!--下页地址-->">下一页</a> <a href="<!--尾页地址-->">尾页</a>
<!--翻页参数-->转到<input name=NextPage8 size=3>页 <input type=submit value=GO></td></tr></form></table>'),
 ('U', '15', '通 讯 录', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_6_1" onsubmit="return ck()"><input type=hidden name=U1_1 value="">
<tr><td class=T colspan=2>通讯录</td></tr>
<tr><td align=right width=120>姓名：</td><td><input name=U5_1 maxlength=50> 电话 <input name=U5_2 maxlength=50> 地址 <input name=U5_3 size=40 maxlength=250> <input type=submit value=" 添 加 "></td></tr></form></table>
<table width="100%" cellspacing=1 cellpadding=4><form name=L2 method=post action="AspxOS_User.aspx" onsubmit="CZ();return false;"><input type=hidden name=A value="D1_6">
<tr class=T><td width=28>选</td><td>姓名</td><td>电话</td><td>地址</td></tr>
<!--通讯列表--><tr class=c<!--CSS变换号-->><td><input type=checkbox name=SelID value="<!--通讯编号-->"></td><td><!--通讯姓名--></td><td><!--通讯电话--></td><td><!--通讯地址--></td></tr>
<!--通讯列表--></form></table>'),
 ('U', '17', '通讯修改', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_6_5" onsubmit="return ck()"><input type=hidden name=U1_1 value=""><input type=hidden name=U5_ID value="<!--通讯编号-->">
<tr><td class=T colspan=2>修改通讯记录</td></tr>
<tr><td align=right width=120>姓名：</td><td><input name=U5_1 value="<!--通讯姓名-->" maxlength=50></td></tr>
<tr><td align=right>电话：</td><td><input name=U5_2 value="<!--通讯电话-->" maxlength=50></td></tr>
<tr><td align=right>地址：</td><td><input name=U5_3 value="<!--通讯地址-->" size=40 maxlength=250></td></tr>
<tr><td></td><td><input type=submit value=" 保 存 "></td></tr></form></table>'),
 ('U', '18', '记 事 本', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_7_1" onsubmit="return ck()"><input type=hidden name=U1_1 value="">
<tr><td class=T colspan=2>记事本</td></tr>
<tr><td align=right width=120>标题：</td><td><input name=U6_1 size=60 maxlength=100></td></tr>
<tr><td align=right>内容：</td><td><textarea name=U6_2 cols=60 rows=5></textarea> <input type=submit value=" 添 加 "></td></tr></form></table>
<table width="100%" cellspacing=1 cellpadding=4><form name=L2 method=post action="AspxOS_User.aspx" onsubmit="CZ();return false;"><input type=hidden name=A value="D1_7">
<tr class=T><td width=28>选</td><td>标题</td><td width=150>日期</td></tr>
<!--记事列表--><tr class=c<!--CSS变换号-->><td><input type=checkbox name=SelID value="<!--记事编号-->"></td><td><a href="AspxOS_User.aspx?A=D1_7_2&ID=<!--记事编号-->"><!--记事标题--></a></td><td><!--记事日期--></td></tr>
<!--记事列表--></form></table>'),
 ('U', '20', '记事修改', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_User.aspx?A=D1_7_5" onsubmit="return ck()"><input type=hidden name=U1_1 value=""><input type=hidden name=U6_ID value="<!--记录编号-->">
<tr><td class=T colspan=2>修改记事</td></tr>
<tr><td align=right width=120>标题：</td><td><input name=U6_1 value="<!--记录标题-->" size=60 maxlength=100></td></tr>
<tr><td align=right>内容：</td><td><textarea name=U6_2 cols=60 rows=6><!--记录内容--></textarea></td></tr>
<tr><td></td><td><input type=submit value=" 保 存 "></td></tr></form></table>'),
 ('U', '21', '记事阅读', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=5><tr><td class=T colspan=2>记事阅读 &nbsp; <a style="color:#fff" href="AspxOS_User.aspx?A=D1_7">返回记事本</a></td></tr>
<tr><td align=right width=120>标题：</td><td><!--记录标题--></td></tr>
<tr><td align=right>日期：</td><td><!--记录日期--></td></tr>
<tr><td align=right valign=top>内容：</td><td><!--记录内容--></td></tr></table>'),
 ('U', '22', '查看在线', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellspacing=1 cellpadding=4><tr><td class=T colspan=7>在线名单：<a style="color:#fff" href="AspxOS_User.aspx?A=LookOnline_Reg">会员</a> | <a style="color:#fff" href="AspxOS_User.aspx?A=LookOnline_Guest">游客</a> &nbsp; 会员总数 <!--会员总数-->，最新会员 <!--最新会员--></td></tr>
<tr><td>帐号</td><td>位置</td><td>上次活动时间</td><td>发表贴子</td><td>可用积分</td><td>等级</td><td>信用</td></tr>
<!--在线列表--><tr class=c<!--CSS变换号-->><td><!--在线帐号--></td><td><!--上次位置--></td><td><!--上次活动时间--></td><td><!--发表贴子--></td><td><!--可用积分--></td><td><!--等级--></td><td><!--信用--></td></tr>
<!--在线列表--></table>'),
 ('B', '00', '上传页的CSS', 'Y', '<html><head><meta http-equiv=Content-Type content="text/html; charset=utf-8"><style>body,td,input{font-size:12px;margin:0}</style></head><body>');



-- ===== forum templates and boards (B/..) =====
-- 论坛的模版（AspxOS_BBS.aspx 读取）：每个模版含其处理程序读取的表单字段，分割标记各出现两次
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5) VALUES
 ('B', '02', '导航模版', 'Y', '<table width="100%" cellspacing=0 cellpadding=3 bgcolor="#f0f0f0"><tr><td><a href="AspxOS_BBS.aspx?A=index">论坛首页</a> | <a href="AspxOS_BBS.aspx?A=D1_1_5">我感兴趣的版块</a> | <a href="AspxOS_User.aspx?A=D1_1_4">会员登陆</a> | <a href="AspxOS_User.aspx?A=D1_1_1">注册帐号</a> | <a href="AspxOS_User.aspx">会员中心</a></td></tr></table>'),
 ('B', '1', '左面目录树', 'Y', '<style>body,td{font-size:12px}</style><div style="padding:4px"><a href="AspxOS_BBS.aspx?A=index" target=main><b>论坛首页</b></a></div>
<!--我感兴趣的-->
'),
 ('B', '2', '框架中间页', 'Y', '<body style="margin:0" bgcolor="#688BC3" onload="showpic()"><table height="100%" cellspacing=0 cellpadding=0><tr><td valign=middle><img ID=OC src="bbs/img/turn_left.gif" style="cursor:pointer" onclick="shiftwindow()"></td></tr></table></body>'),
 ('B', '3', '主题列表页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=4><tr><td><b><!--本版名称--></b> 版主：<!--本版版主--> <!--本版广播--></td><td align=right>你的位置：<!--你的位置--></td></tr></table>
<div>树形导航：<!--树形导航--></div><div>我感兴趣的栏目：<!--我感兴趣的栏目--></div>
<div>网站在线 <!--网站在线--> 人，论坛在线 <!--论坛在线--> 人，本版在线 <!--本版在线--> 人（会员 <!--在线会员-->，游客 <!--在线游客-->）<!--在线名单--></div>
<div>待审核 <a href="javascript:SK()"><!--待审核数--></a> 篇</div>
<table width="100%"><tr><td><span class=FT><input type=button value="发表新主题" onclick="BBS_CZ(''SendNew'')"> <input type=button value="发小字报" onclick="BBS_CZ(''SendXzb'')"></span> <a href="javascript:MySend()">我的主题</a> <a href="javascript:MyBBS()">我的回复</a> <a href="javascript:BBS3Day()">三天内</a> <a href="javascript:BBS24Hour()">24小时</a> <a href="javascript:BBS_Good()">推荐</a> <a href="javascript:BBS_Best()">精华</a> <a href="javascript:GoDel()">回收站</a></td><td align=right><form name=SH_1 onsubmit="Search1();return false;">搜索：<input name=Search size=12><select name=Sel><option value="1">标题</option><option value="10">作者</option></select> <input name=TT size=3 value="30">天 <input type=submit value="搜索"></form></td></tr></table>
<form name=List>打开方式：<input type=radio name=win checked>本窗口 <input type=radio name=win>新窗口</form>
<table width="100%" cellpadding=3 bgcolor="#dde6f4"><tr><td width=20></td><td width=40>状态</td><td>标题</td><td width=100>作者</td><td width=80>回复/点击</td><td width=200>最后回复</td></tr></table>
<!--主题列表-->
<table width="100%" cellpadding=3 class=tr<!--CSS变换号-->><tr><td width=20><input type=checkbox name=B6_ID value="<!--贴子编号-->"></td><td width=40><!--贴子状态--> <img ID=EE<!--贴子编号--> src="bbs/img/p.gif" onclick="E(''E<!--贴子编号-->'')"></td><td><!--精华推荐--><a href="AspxOS_BBS.aspx?A=D1_4&T=<!--本类编号-->&TD=<!--主贴编号-->&NP=<!--下一页号-->&ST=<!--回收-->"><!--贴子标题--></a> <!--贴数链接--> <!--贴子类型--> [<!--分类名称-->] <!--字节数-->字节</td><td width=100><!--作者帐号--><br><!--发贴时间--></td><td width=80><!--回复点击--></td><td width=200><!--回贴时间--> <!--回贴帐号--></td></tr><tr ID=E<!--贴子编号--> style="display:none"><td colspan=6><div ID=BT_<!--贴子编号-->></div></td></tr></table>
<!--主题列表-->
<div style="padding:4px">本版编号 <!--分类编号--></div>
'),
 ('B', '4', '配置兴趣页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<div>我感兴趣的栏目：<!--我感兴趣的栏目--></div><div>树形导航：<!--树形导航--></div>
<form name=L method=post action="AspxOS_BBS.aspx"><input type=hidden name=A value="D1_1_5_3"><table cellpadding=3>
<!--分类列表-->
<tr><td><input type=checkbox name=ID value="<!--分类编号-->" <!--分类选择-->><b><!--分类名称--></b></td></tr>
<!--子类列表-->
<tr><td><!--空格宽度--><input type=checkbox name=ID value="<!--分类编号-->" <!--分类选择-->><!--分类名称--></td></tr>
<!--子类列表-->
<!--分类列表-->
</table><input type=submit value="保存我的版块"></form>
'),
 ('B', '5', '发贴返回页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=4><tr><td><b><!--本版名称--></b> 版主：<!--本版版主--> <!--本版广播--></td><td align=right>你的位置：<!--你的位置--></td></tr></table>
<div>树形导航：<!--树形导航--></div><div>我感兴趣的栏目：<!--我感兴趣的栏目--></div>
<div>网站在线 <!--网站在线--> 人，论坛在线 <!--论坛在线--> 人，本版在线 <!--本版在线--> 人（会员 <!--在线会员-->，游客 <!--在线游客-->）<!--在线名单--></div>
<table width="100%" cellpadding=12><tr><td><b>发贴成功！</b><!--审核信息--><br>可用分变动 <!--可用分变动-->，可用分 <!--可用分-->；信用分变动 <!--信用分变动-->，信用分 <!--信用分-->；积分池变动 <!--积分池变动--><br><a href="AspxOS_BBS.aspx?A=D1_4&T=<!--分类编号-->&TD=<!--贴子编号-->">查看贴子</a> | <a href="AspxOS_BBS.aspx?A=D1_2&T=<!--分类编号-->&ST=0">返回版块</a></td></tr></table>
'),
 ('B', '7', '翻页模版', 'Y', '<table width="100%" cellspacing=0 cellpadding=4><form method=get action="<!--翻页页面-->"><tr><td align=right>共<!--记录总数-->条 每页<!--每页数量-->条 第<!--当前页数-->/<!--总页数-->页 <a href="<!--首页地址-->">首页</a> <a href="<!--上页地址-->">上一页</a> <a href="<!--下页地址-->">下一页</a> <a href="<!--尾页地址-->">尾页</a> <!--翻页参数-->转到<input name=NextPage8 size=3>页 <input type=submit value=GO></td></tr></form></table>'),
 ('B', '9', '论坛发贴页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<div><!--本版广播--></div><div>树形导航：<!--树形导航--></div>
<!--发贴页面-->
<table cellpadding=3><tr><td align=right>标题：</td><td><select name=bt2 onchange="BT()"><option value="">话题</option><option value="[原创]">[原创]</option><option value="[转帖]">[转帖]</option><option value="[求助]">[求助]</option></select> <input name=B1 size=60 maxlength=50></td></tr><tr><td align=right>表情：</td><td><input type=radio name=BQ value="1"><img src="bbs/face/face1.gif"> <input type=radio name=BQ value="2"><img src="bbs/face/face2.gif"> <input type=radio name=BQ value="3"><img src="bbs/face/face3.gif"> 标题颜色：<select name=btC><option value="">默认</option><option value="#ff0000">红</option><option value="#0000ff">蓝</option><option value="#008000">绿</option></select></td></tr><tr><td align=right>类型：</td><td><!--版权盾-->版权盾 &nbsp; <!--收费帖-->收费 <!--专家帖-->专家 <!--回复帖-->回复可见 <!--版主帖-->版主可见 <!--将军帖-->等级 <!--文章帖-->文章数 <!--散分帖-->散分 &nbsp; 数值：<input name=B4 size=6 onKeyPress="isnum()"></td></tr><tr><td align=right valign=top>内容：</td><td><input type=button value="B" onclick="AddUbb(''b'')"> <input type=button value="I" onclick="AddUbb(''i'')"> <input type=button value="U" onclick="AddUbb(''u'')"> <input type=button value="链接" onclick="AddUbbUrl()"> <input type=button value="图片" onclick="AddUbbImg()"> <a href="AspxOS_BBS.aspx?A=D1_9&Sel=1" target=_blank>附件</a><br><textarea name=story rows=12 cols=80 onkeydown="ctlent()"><!--内容--></textarea></td></tr><tr><td align=right valign=top>源代码：</td><td><textarea name=Code rows=4 cols=80><!--源代码--></textarea></td></tr><tr><td align=right valign=top>投票：</td><td><input type=radio name=TypeTP value="0" checked>单选 <input type=radio name=TypeTP value="1">多选（每行一个选项）<br><textarea name=TP_TXT rows=4 cols=60></textarea></td></tr><tr><td></td><td><input type=submit value="发 表"></td></tr></table>
<!--发贴页面-->
'),
 ('B', '10', '上传查看页', 'Y', '<style>body,td,input{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}</style><form name=O><input name=U size=60></form><table width="100%" cellpadding=3><tr bgcolor="#dde6f4"><td>编号</td><td>文件名</td><td>类型</td><td>大小</td><td>上传日期</td><td>管理</td></tr>
<!--列表代码-->
<tr class=tr<!--CSS变换号-->><td><!--编号--></td><td><a href="javascript:GetS(''<!--取出号-->'')"><!--文件名--></a></td><td><!--文件类型--></td><td><!--文件大小--></td><td><!--上传日期--></td><td><!--操作管理--></td></tr>
<!--列表代码-->
</table>'),
 ('B', '14', '阅读贴子页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=4><tr><td><b><!--本版名称--></b> 版主：<!--本版版主--> <!--本版广播--></td><td align=right>你的位置：<!--你的位置--></td></tr></table>
<div>树形导航：<!--树形导航--></div><div>我感兴趣的栏目：<!--我感兴趣的栏目--></div>
<div>网站在线 <!--网站在线--> 人，论坛在线 <!--论坛在线--> 人，本版在线 <!--本版在线--> 人（会员 <!--在线会员-->，游客 <!--在线游客-->）<!--在线名单--></div>
<table width="100%"><tr><td><span class=FT><input type=button value="发表新主题" onclick="BBS_CZ(''SendNew'')"> <input type=button value="回复主题" onclick="BBS_CZ(''HuiFu'')"></span> 版块 <!--分类编号--></td></tr></table>
<!--主题内容-->
<table width="100%" cellpadding=4 class=tr<!--CSS变换号--> style="border-bottom:1px solid #ccc"><tr><td width=160 valign=top><!--在线图标--> <b><!--作者帐号--></b><br><!--作者身份--><br><!--作者头像--><br><!--作者等级称号-->（<!--作者等级-->级，等级分 <!--作者等级分-->/<!--升级级分-->）<br>发贴 <!--发贴数量--> 精华 <!--精华总数--> 被删 <!--被删贴数--><br>可用积分 <!--可用积分--> 积分池 <!--积分池--> 信誉 <!--总信誉值--></td><td valign=top><div><!--删除贴子--><!--楼层编号--> <!--贴子类型--> <b><!--主题标题--></b> <!--版权盾标记--> 发表于 <!--发贴时间--> IP <!--作者IP--> 收入 <!--收入累计--> 编号 <!--贴子编号-->/<!--主题编号--> [<!--网站名称-->] <a href="javascript:YinYong(<!--贴子编号-->,<!--主题编号-->)">引用</a> <a href="javascript:Edit(<!--贴子编号-->)">编辑</a></div><div class=TXT><!--贴子内容--></div><div class=SJ><!--事件记录--></div><div style="color:#888"><!--会员签名--></div></td></tr></table>
<!--主题内容-->
<div>贴子列表结束</div>
<!--发贴页面-->
<form name=LgS method=post action="AspxOS_BBS.aspx"><input type=hidden name=A value="D1_3_1"><input type=hidden name=T value="<!--分类编号-->"><input type=hidden name=SelCZ value="HuiFu"><input type=hidden name=SelCZ_T value=""><input type=hidden name=SelCZ_T2 value="<!--贴子编号-->"><table cellpadding=3><tr><td>快速回复：<input name=B1 size=50><br><textarea name=story rows=5 cols=70></textarea><br><input type=submit value="回 复"></td></tr></table></form>
<!--发贴页面-->
'),
 ('B', '19', '移动贴子页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<div>树形导航：<!--树形导航--></div>
<form name=L method=post action="AspxOS_BBS.aspx"><input type=hidden name=A value="D1_3_3_3"><input type=hidden name=T value="<!--分类编号-->"><input type=hidden name=B6_ID value="<!--贴子编号-->"><table cellpadding=6><tr><td>把贴子 <!--贴子编号--> 移动到：<br><!--分类树列--></td></tr><tr><td><input type=submit value="移 动"></td></tr></table></form>
'),
 ('B', '22', '小字报发贴页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<div><b><!--本版名称--></b> 版主：<!--本版版主--> <!--本版广播--></div><div>树形导航：<!--树形导航--></div>
<form name=LgS method=post action="AspxOS_BBS.aspx" onsubmit="return(ck())"><input type=hidden name=A value="D1_5_1"><input type=hidden name=T value="<!--分类编号-->"><table cellpadding=3><tr><td>发小字报需要积分：<!--积分设置--></td></tr><tr><td>标题：<select name=bt2 onchange="BT()"><option value="">话题</option><option value="[通知]">[通知]</option></select> <input name=B1 size=40 maxlength=30></td></tr><tr><td><textarea name=story rows=6 cols=70 onkeydown="ctlent()"></textarea></td></tr><tr><td><input type=submit value="发 表"></td></tr></table></form>
'),
 ('B', '26', '投票栏模板', 'Y', '<form method=post action="AspxOS_BBS.aspx?A=D1_3_4&T=<!--分类编号-->"><input type=hidden name=T value="<!--分类编号-->"><input type=hidden name=TD value="<!--主题编号-->"><input type=hidden name=B7_ID value="<!--投票贴编号-->"><input type=hidden name=B7_2 value="<!--类型编码-->"><table cellpadding=2 style="border:1px solid #ccc"><tr><td colspan=3>投票（贴子 <!--贴子编号-->，共 <!--总票数--> 票）</td></tr>
<!--投票统计-->
<tr><td><input type=<!--投票类型--> name=B8_1 value="<!--投票编号-->"> <!--投票项目--></td><td><img src="bbs/img/tp.gif" height=8 width="<!--投票棒宽-->" class=bar<!--投票棒号-->><img src="bbs/img/temp.gif" height=8 width="<!--投票棒宽2-->"></td><td><!--投票人数--> 票</td></tr>
<!--投票统计-->
<tr><td colspan=3><input type=submit value="投 票"></td></tr></table></form>
'),
 ('B', '28', '小字报阅读页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<div><b><!--本版名称--></b> 版主：<!--本版版主--> <!--本版广播--></div><div>树形导航：<!--树形导航--></div>
<table cellpadding=8><tr><td><b><!--标题--></b>（<!--编号-->）<br><!--内容--><br>发报人：<!--发报人--> 时间：<!--时间--></td></tr></table>
'),
 ('B', '32', '平铺式首页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=4 bgcolor="#eef3fb"><tr><td>网站在线 <!--网站在线--> 人，论坛在线 <!--论坛在线--> 人（会员 <!--在线会员-->，游客 <!--在线游客-->）<!--在线名单--><br>主题总数 <!--主题总数--> 帖子总数 <!--帖子总数--> 会员总数 <!--会员总数--> 最新会员 <!--最新会员--><br>最高日发贴 <!--最高日发贴-->（<!--最高日发贴发生时间-->） 最高日在线 <!--最高日在线-->（<!--最高日在线发生时间-->） 网站最高日在线 <!--网站最高日在线-->（<!--网站最高日在线发生时间-->） 开始统计日 <!--开始统计日--><br>今日发贴 <!--今日发贴--> 昨日发贴 <!--昨日发贴--></td></tr></table>
<div>你的位置：<!--你的位置--> 树形导航：<!--树形导航--> 我感兴趣的栏目：<!--我感兴趣的栏目--></div>
<div>友情链接：<!--友情链接--></div>
<!--根类显示-->
<table width="100%" cellpadding=4><tr bgcolor="#688BC3"><td colspan=6 style="color:#fff"><b><!--根类名称--></b>（<!--根类编号-->） 版主：<!--版主名单--></td></tr>
<!--子类显示-->
<tr><td width=30><!--图标代码--><img src="<!--图标路径-->"><!--图标代码--></td><td><a href="AspxOS_BBS.aspx?A=D1_2&T=<!--子类编号-->&ST=0"><b><!--子类名称--></b></a><br><!--简要说明--><br>版主：<!--版主名单--></td><td>主题 <!--本版主题数--></td><td>今日 <!--本版新贴数--></td><td>贴子 <!--本版总贴数--></td><td><a href="AspxOS_BBS.aspx?A=D1_4&T=<!--子类编号-->&TD=<!--新贴编号-->"><!--新贴标题--></a><br><!--新贴作者--> <!--更新时间--></td></tr>
<!--子类显示-->
</table>
<!--根类显示-->
'),
 ('B', '36', '总览式首页', 'Y', '<style>body,td,input,select,textarea{font-size:12px}.tr1{background:#fff}.tr2{background:#f4f7fc}.need{color:#c00}</style>
<!--公用代码-->
<!--总导航条-->
<!--导航条模板-->
<table width="100%" cellpadding=4 bgcolor="#eef3fb"><tr><td>网站在线 <!--网站在线--> 人，论坛在线 <!--论坛在线--> 人（会员 <!--在线会员-->，游客 <!--在线游客-->）<!--在线名单--><br>主题总数 <!--主题总数--> 帖子总数 <!--帖子总数--> 会员总数 <!--会员总数--> 最新会员 <!--最新会员--><br>最高日发贴 <!--最高日发贴-->（<!--最高日发贴发生时间-->） 最高日在线 <!--最高日在线-->（<!--最高日在线发生时间-->） 网站最高日在线 <!--网站最高日在线-->（<!--网站最高日在线发生时间-->） 开始统计日 <!--开始统计日--><br>今日发贴 <!--今日发贴--> 昨日发贴 <!--昨日发贴--></td></tr></table>
<div>你的位置：<!--你的位置--> 树形导航：<!--树形导航--> 我感兴趣的栏目：<!--我感兴趣的栏目--></div>
<div>友情链接：<!--友情链接--></div>
<table width="100%" cellpadding=3 bgcolor="#dde6f4"><tr><td>状态</td><td>标题</td><td>版块</td><td>作者</td><td>回复/点击</td><td>最后回复</td></tr></table>
<!--主题列表-->
<table width="100%" cellpadding=3 class=tr<!--CSS变换号-->><tr><td width=40><!--贴子状态--></td><td><!--精华推荐--><a href="AspxOS_BBS.aspx?A=D1_4&T=<!--分类编号-->&TD=<!--贴子编号-->"><!--贴子标题--></a> <!--贴数链接--> <!--贴子类型--> <!--字节数-->字节</td><td><!--分类名称--></td><td><!--作者帐号--><br><!--发贴时间--></td><td><!--回复点击--></td><td><!--回贴时间--> <!--回贴帐号--></td></tr></table>
<!--主题列表-->
');
-- 论坛版块 P_QZ_B1：根版块“社区广场”，其下“灌水乐园”（不许游客发言）、“站务公告”（关闭发贴栏 B_2）、“游客天地”（允许游客发言 B_6）
INSERT INTO P_QZ_B1 (B1_ID, SubID, B1_1, B1_2, B1_3, B1_4, B1_5) VALUES (1, 0, '社区广场', 1, 'Y', 'Y', 'B'), (2, 1, '灌水乐园', 1, 'Y', 'Y', 'B'), (3, 1, '站务公告', 2, 'Y', 'Y', 'B'), (4, 1, '游客天地', 3, 'Y', 'Y', 'B');
INSERT INTO P_QZ_BT1 (B1_ID, BT1_1, BT1_2, BT1_3) VALUES (1, 'B_4', '', '综合讨论区'), (2, 'B_4', '', '轻松话题，随便聊聊'), (3, 'B_2', '', 'Y'), (3, 'B_4', '', '本站的通知与公告'), (4, 'B_6', '', 'Y'), (4, 'B_4', '', '游客也可以发言');
-- 论坛的参数：左侧目录树打开(12_8)，发小字报的积分(9_17)，自动审核关键词(9_23)，上传文件的类型(9_19)
INSERT INTO P_QZ_S1 (S1_1, S1_2) VALUES ('12_8', '0'), ('9_23', '广告,代开发票'), ('9_19', 'gif,jpg,png,zip,rar,txt');


-- ===== admin console =====


-- ===== downloads (D/..) =====
-- 下载系统的模版（AspxOS_Down.aspx 读取）：D/02 导航条，D/2 分类首页，D/3 软件列表，D/4 发布表单，D/5 发布结果，D/6 翻页
INSERT INTO P_QZ_MB (M1_1, M1_2, M1_3, M1_4, M1_5) VALUES
 ('D', '02', '导航模版', 'Y', '<style>body,td,input,select,textarea{font-size:12px} .c1{background:#ffffff} .c2{background:#f4f7fb} .T{background:#688BC3;color:#fff;font-weight:bold} a.dl1{text-decoration:none} .d1{margin:2px 0} .d2{display:inline-block;margin-right:12px} a.wz{color:#333}</style>
<table width="100%" cellspacing=0 cellpadding=3 bgcolor="#eef2f8"><tr><td>下载中心：
<a href="AspxOS_Down.aspx?A=D1_2">下载首页</a> | <a href="AspxOS_Down.aspx?A=D2_1">发布软件</a> | <a href="AspxOS_User.aspx?A=D1_1_3">会员中心</a> |
<a href="AspxOS_User.aspx?A=D1_1_4">登陆</a> | <a href="AspxOS_User.aspx?A=D1_1_1">注册</a></td></tr></table>'),
 ('D', '2', '下载分类', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellspacing=1 cellpadding=6><tr><td class=T>软件分类</td></tr>
<!--下载分类页代码--><tr class=c1><td><b><!--大类名称--></b><br><!--小类名称--></td></tr>
<!--下载分类页代码--></table>'),
 ('D', '3', '软件列表', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><tr><td>你的位置：<a class=wz href="AspxOS_Down.aspx?A=D1_2">下载首页</a><!--当前位置--></td>
<td align=right><a href="AspxOS_Down.aspx?A=D2_1" onclick="var m=/[?&]TD=(\d+)/.exec(location.search);if(m)this.href+=''&TD=''+m[1];">发布软件</a></td></tr>
<tr><td colspan=2><!--子类名称--></td></tr></table>
<table width="100%" cellspacing=1 cellpadding=4><tr class=T><td width="30%">软件名称</td><td>简介</td></tr>
<!--列表代码--><tr class=c<!--CSS编号-->><td><!--名称--></td><td><!--简介--></td></tr>
<!--列表代码--></table>'),
 ('D', '4', '发布软件', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=4><tr><td><!--子类名称--></td></tr></table>
<table width="100%" cellpadding=4><form name=L method=post action="AspxOS_Down.aspx?A=D2_1_1" onsubmit="return ck()">
<tr><td class=T colspan=2>发布软件</td></tr>
<tr><td align=right width=120>所属分类：</td><td><select name=B1_ID><!--选择分类--></select></td></tr>
<tr><td align=right>软件名称：</td><td><input name=D1_1 size=40 maxlength=100></td></tr>
<tr><td align=right>版本：</td><td><input name=D1_2 maxlength=20></td></tr>
<tr><td align=right>大小：</td><td><input name=D1_3 maxlength=20> （如 1.2MB）</td></tr>
<tr><td align=right>语言：</td><td><select name=D1_4><option>简体中文</option><option>繁体中文</option><option>英文</option><option>多国语言</option></select></td></tr>
<tr><td align=right>价格：</td><td><input name=D1_5 value=0 size=6 maxlength=8 onkeypress=isnum()> 元（0 为免费）</td></tr>
<tr><td align=right>发布时间：</td><td><input name=D1_6 maxlength=20></td></tr>
<tr><td align=right>运行平台：</td><td><input name=D1_13 size=40 maxlength=50 value="Win2000/XP/2003"></td></tr>
<tr><td align=right>下载地址：</td><td><input name=D1_14 size=60 maxlength=250 value="http://"></td></tr>
<tr><td align=right>简介：</td><td><textarea name=D1_15 cols=60 rows=5></textarea> （250字节以内）</td></tr>
<tr><td align=right>附加说明：</td><td><textarea name=D1_19 cols=60 rows=3></textarea></td></tr>
<tr><td></td><td><input type=submit value=" 发 布 "></td></tr></form></table>
<script>function ck(){var f=document.L;
if(f.B1_ID.value==""){alert("请选择一个分类！");return false;}
if(CkTxt2(f.D1_1.value,"软件名称")==0){f.D1_1.focus();return false;}
if(CkTxt2(f.D1_14.value,"下载地址")==0){f.D1_14.focus();return false;}
if(GetLen(f.D1_15.value)>250){alert("简介不能超过250字节！");f.D1_15.focus();return false;}
return true;}</script>'),
 ('D', '5', '发布结果', 'Y', '<!--公用代码--><!--总导航条--><!--导航条模板-->
<table width="100%" cellpadding=12><tr><td><b>软件发布成功！</b> <!--审核信息--><br><br>
可用分变动：+<!--可用分变动--> &nbsp; 现有可用分：<!--可用分--><br><br>
<a href="AspxOS_Down.aspx?A=D1_3&TD=<!--分类编号-->">返回该分类</a> &nbsp; <a href="AspxOS_Down.aspx?A=D2_1&TD=<!--分类编号-->">继续发布</a> &nbsp; <a href="AspxOS_Down.aspx?A=D1_2">下载首页</a></td></tr></table>'),
 ('D', '6', '翻页模版', 'Y', '<table width="100%" cellspacing=0 cellpadding=4><form method=get action="<!--翻页页面-->"><tr><td align=right>共<!--记录总数-->条 每页<!--每页数量-->条 第<!--当前页数-->/<!--总页数-->页
<a href="<!--首页地址-->">首页</a> <a href="<!--上页地址-->">上一页</a> <a href="<!--下页地址-->">下一页</a> <a href="<!--尾页地址-->">尾页</a>
<!--翻页参数-->转到<input name=NextPage8 size=3>页 <input type=submit value=GO></td></tr></form></table>');
-- 一个下载分类（B1_5='D'，其余的在后台 AspxOS_Admin.aspx?A=D3_1&B1_5=D 建立）：分类页、列表和发布表单逐项读取分类缓存，没有任何分类时它们出错
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5) VALUES (0, '软件下载', 1, 'Y', 'Y', 'D');
INSERT INTO P_QZ_B1 (SubID, B1_1, B1_2, B1_3, B1_4, B1_5) SELECT B1_ID, '常用工具', 1, 'Y', 'Y', 'D' FROM P_QZ_B1 WHERE B1_5 = 'D' AND B1_1 = '软件下载';

