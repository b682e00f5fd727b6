using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace AspxOS_Tools
{
    /// <summary>
    /// 论坛用：版块(P_QZ_B1)与版块工具(P_QZ_BT1)的缓存、版块树、版主、在线统计、友情链接、事件记录、审核过滤。
    /// </summary>
    public partial class pnx
    {
        #region 版块缓存 NB_Read_<编号>_<字段>
        //版块的各字段存入缓存；编号列表按排序(B1_2)存入 NB_All_ID_<模块>
        private static readonly string[] NB_Field = { "B1_1", "B1_2", "B1_3", "B1_4", "B1_5", "SubID" };
        private string NB_Load(string M1_1)
        {
            object o = App["NB_All_ID_" + M1_1];
            if (o != null) return o.ToString();
            StringBuilder All = new StringBuilder();
            List<Hashtable> L = Rows(SelSQL(), "select B1_ID,B1_1,B1_2,B1_3,B1_4,B1_5,SubID from P_QZ_B1 where B1_5=@p0 order by B1_2,B1_ID", M1_1);
            App.Lock();
            foreach (Hashtable R in L)
            {
                string ID = Str(R["B1_ID"]);
                foreach (string F in NB_Field) App["NB_Read_" + ID + "_" + F] = Str(R[F]);
                All.Append(ID).Append(',');
            }
            App["NB_All_ID_" + M1_1] = All.ToString().TrimEnd(',');
            App.UnLock();
            return All.ToString().TrimEnd(',');
        }
        //刷新版块缓存（后台修改版块后调用）
        public void Ref_NB(string M1_1)
        {
            string Old = App["NB_All_ID_" + M1_1] as string ?? "";
            App.Lock();
            foreach (string ID in Old.Split(','))
                if (ID != "") foreach (string F in NB_Field) App.Remove("NB_Read_" + ID + "_" + F);
            App.Remove("NB_All_ID_" + M1_1);
            App.Remove("NB_Tree_" + M1_1);
            App.Remove("NB_List_" + M1_1);
            App.UnLock();
        }
        //本模块所有版块的编号，以逗号分隔（下载系统逐项读取缓存，不能有空项）
        public string NB_All_ID(string M1_1) { return NB_Load(M1_1); }
        //版块的字段：B1_1名称 B1_3首页显示 B1_4开放 SubID上级编号
        public string NB_Get(string M1_1, string B1_ID, string Field)
        {
            NB_Load(M1_1);
            return Str(App["NB_Read_" + B1_ID + "_" + Field]);
        }
        //下级版块的编号（按排序）
        private List<string> NB_Child(string M1_1, string B1_ID)
        {
            List<string> L = new List<string>();
            foreach (string ID in NB_Load(M1_1).Split(','))
                if (ID != "" && Str(App["NB_Read_" + ID + "_SubID"]) == B1_ID) L.Add(ID);
            return L;
        }
        //是否有下级版块
        public string Sub_CK(string M1_1, string B1_ID) { return NB_Child(M1_1, B1_ID).Count > 0 ? "Y" : "N"; }
        //本版及所有下级版块的编号（查询片段 B1_ID in(...)）
        public string NB_SubID(string M1_1, string B1_ID)
        {
            long n;
            if (!long.TryParse(B1_ID, out n)) return "0";
            List<string> All = new List<string>();
            NB_SubID2(M1_1, n.ToString(), All, 0);
            return string.Join(",", All.ToArray());
        }
        private void NB_SubID2(string M1_1, string B1_ID, List<string> All, int Deep)
        {
            All.Add(B1_ID);
            if (Deep < 20) foreach (string ID in NB_Child(M1_1, B1_ID)) NB_SubID2(M1_1, ID, All, Deep + 1);
        }
        private string NB_Url(string M1_1, string B1_ID)
        {
            return M1_1 == "D" ? "AspxOS_Down.aspx?A=D1_3&TD=" + B1_ID : "AspxOS_BBS.aspx?A=D1_2&T=" + B1_ID + "&ST=0";
        }
        #endregion

        #region 版块树、树形导航、我感兴趣的栏目
        //左侧目录树：存入 Application["NB_Tree_"+模块]
        public void NB_Tree(string M1_1)
        {
            if (App["NB_Tree_" + M1_1] != null) return;
            StringBuilder S = new StringBuilder();
            S.Append("<script>NB_ID_" + M1_1 + "=new Array(" + NB_All_ID(M1_1).TrimEnd(',') + ");</script>");
            S.Append("<table cellspacing=0 cellpadding=1 class=NB_Tree>");
            foreach (string ID in NB_Child(M1_1, "0"))
            {
                if (NB_Get(M1_1, ID, "B1_4") != "Y") continue;
                S.Append("<tr><td class=NB_TD>");
                if (Sub_CK(M1_1, ID) == "Y")
                    S.Append("<img align=absmiddle ID=PT" + ID + " src=bbs/img/line_2.gif onclick=\"X('T" + ID + "');NBC('" + ID + "');\">");
                else
                    S.Append("<img align=absmiddle src=bbs/img/line_0.gif>");
                S.Append("<a href=" + NB_Url(M1_1, ID) + ">" + HttpUtility.HtmlEncode(NB_Get(M1_1, ID, "B1_1")) + "</a></td></tr>");
                S.Append("<tr><td ID=T" + ID + " style=display:none>");
                NB_Tree2(M1_1, ID, 16, S);
                S.Append("</td></tr>");
            }
            S.Append("</table>");
            App.Lock(); App["NB_Tree_" + M1_1] = S.ToString(); App.UnLock();
        }
        private void NB_Tree2(string M1_1, string B1_ID, int W, StringBuilder S)
        {
            if (W > 320) return;
            foreach (string ID in NB_Child(M1_1, B1_ID))
            {
                if (NB_Get(M1_1, ID, "B1_4") != "Y") continue;
                S.Append("<div class=NB_TD2><img src=bbs/img/temp.gif width=" + W + " height=1><img align=absmiddle src=bbs/img/line_0.gif>");
                S.Append("<a href=" + NB_Url(M1_1, ID) + ">" + HttpUtility.HtmlEncode(NB_Get(M1_1, ID, "B1_1")) + "</a></div>");
                NB_Tree2(M1_1, ID, W + 16, S);
            }
        }
        //树形导航：当前版块的上级链接与下级版块列表；B1_ID为"0"时列出所有根版块
        public string NB_List(string M1_1, string B1_ID, string LoginName)
        {
            StringBuilder S = new StringBuilder("<div class=NB_List>");
            string Up = NB_Get(M1_1, B1_ID, "SubID");
            if (B1_ID != "0" && Up != "")
                S.Append(Up == "0" ? "<a href=" + (M1_1 == "D" ? "AspxOS_Down.aspx" : "AspxOS_BBS.aspx?A=index") + ">首页</a>"
                    : "<a href=" + NB_Url(M1_1, Up) + ">" + HttpUtility.HtmlEncode(NB_Get(M1_1, Up, "B1_1")) + "</a>").Append(" &gt; ");
            int n = 0;
            foreach (string ID in NB_Child(M1_1, B1_ID))
            {
                if (NB_Get(M1_1, ID, "B1_4") != "Y") continue;
                if (n++ > 0) S.Append(" | ");
                S.Append("<a href=" + NB_Url(M1_1, ID) + ">" + HttpUtility.HtmlEncode(NB_Get(M1_1, ID, "B1_1")) + "</a>");
            }
            return S.Append("</div>").ToString();
        }
        //我感兴趣的栏目（P_QZ_B4）
        public string NB_List_My(string M1_1, string LoginName)
        {
            if (LoginName == "" || LoginName.Length > 20) return "";
            string IDs = Str(First(Rows(SelSQL(), "select B1_ID from P_QZ_B4 where U1_1=@p0", LoginName), "B1_ID"));
            StringBuilder S = new StringBuilder();
            string All = NB_All_ID(M1_1);
            foreach (string ID in IDs.Split(','))
            {
                if (ID == "" || IsIN(ID, All) != "Y") continue;
                if (S.Length > 0) S.Append(" | ");
                S.Append("<a href=" + NB_Url(M1_1, ID) + ">" + HttpUtility.HtmlEncode(NB_Get(M1_1, ID, "B1_1")) + "</a>");
            }
            return S.ToString();
        }
        #endregion

        #region 版块工具 P_QZ_BT1 (B1_ID, BT1_1工具, BT1_2类型, BT1_3参数)
        private string[] NBT_Load(string B1_ID, string Key)
        {
            string C = "NBT_Read_" + B1_ID + "_" + Key;
            string[] V = App[C] as string[];
            if (V != null) return V;
            long n;
            V = new string[] { "", "" };
            if (long.TryParse(B1_ID, out n))
            {
                List<Hashtable> L = Rows(SelSQL(), "select BT1_2,BT1_3 from P_QZ_BT1 where B1_ID=@p0 and BT1_1=@p1", n, Key);
                if (L.Count > 0) V = new string[] { Str(L[0]["BT1_2"]), Str(L[0]["BT1_3"]) };
            }
            App.Lock(); App[C] = V; App.UnLock();
            return V;
        }
        //工具的参数（BT1_3）
        public string NBT_Get(string B1_ID, string Key) { return NBT_Load(B1_ID, Key)[1]; }
        //工具的类型（BT1_2）与参数（BT1_3）
        public void NBT_Get(string B1_ID, string Key, ref string BT1_2, ref string BT1_3)
        {
            string[] V = NBT_Load(B1_ID, Key);
            BT1_2 = V[0];
            BT1_3 = V[1];
        }
        //刷新版块工具的缓存（后台修改版块工具后调用）
        public void Ref_NBT(string B1_ID)
        {
            ClearApp("NBT_Read_" + B1_ID + "_");
            App.Lock(); App.Remove("NB_Tree_B"); App.UnLock();
        }
        //工具选项的名称与说明
        private static readonly string[,] Tools_Name = {
            { "B_1_1", "Asp系统管理员", "只有系统事务员才能阅读" },
            { "B_1_2", "总操作员", "只有社区总管才能阅读" },
            { "B_1_3", "论坛管理员", "只有论坛管理员才能阅读" },
            { "B_1_4", "贵宾", "只有贵宾才能阅读" },
            { "B_1_5", "特定用户通行证", "只有通行帐号中的会员才能阅读" },
            { "B_1_6", "等级高的用户", "等级达到所设级别的会员才能阅读" },
            { "B_1_7", "积分高的用户", "可用积分达到所设分数的会员才能阅读" } };
        public void GetTools_Name(string Code, ref string Name, ref string Help)
        {
            Name = "";
            for (int i = 0; i < Tools_Name.GetLength(0); i++)
                if (Tools_Name[i, 0] == Code)
                {
                    Name = Tools_Name[i, 1];
                    Help += "<li><b>" + Tools_Name[i, 1] + "：</b>" + Tools_Name[i, 2];
                }
            if (Help == null) Help = "";
        }
        #endregion

        #region 版主（版块工具 B_12 版主名单）
        //本版版主名单（链接）
        public void NB_Admin(string M1_1, string B1_ID, ref string Names)
        {
            StringBuilder S = new StringBuilder();
            foreach (string U in NBT_Get(B1_ID, "B_12").Split(',', '，'))
            {
                string u = U.Trim();
                if (u == "") continue;
                if (S.Length > 0) S.Append(" ");
                S.Append("<a href=\"AspxOS_User.aspx?A=LookUser&LookUser=" + HttpUtility.UrlEncode(u) + "\" target=_blank>" + HttpUtility.HtmlEncode(u) + "</a>");
            }
            Names = S.ToString();
        }
        //本版版主名单，与用户的版主级别：0不是版主 1本版版主 2以上为上级版块的版主（大版主）
        public void NB_Admin(string LoginName, string M1_1, string B1_ID, ref string Names, ref int Lev)
        {
            NB_Admin(M1_1, B1_ID, ref Names);
            Lev = 0;
            if (LoginName == "" || LoginName.Length > 20) return;
            string ID = B1_ID;
            for (int i = 1; i <= 20 && ID != "" && ID != "0"; i++)
            {
                foreach (string U in NBT_Get(ID, "B_12").Split(',', '，'))
                    if (U.Trim() != "" && string.Compare(U.Trim(), LoginName, true) == 0) { Lev = i; return; }
                ID = NB_Get(M1_1, ID, "SubID");
            }
        }
        #endregion

        #region 在线统计
        //在线名单（会员 OL_User，游客 OL_Guest）中此模块、此版块的人数；各人的位置由 User_WZ 记下
        private void OL_Count(string M1_1, string B1_ID, ref int Web, ref int Mod, ref int HY, ref int YK, ref string Names)
        {
            int Reg = 0, Guest = 0;
            Web_WZ(ref Web, ref Reg, ref Guest, ref Names);
            Mod = 0; HY = 0; YK = 0;
            StringBuilder S = new StringBuilder();
            foreach (string L in new string[] { "OL_User", "OL_Guest" })
                foreach (string u in Str(App[L]).Split(','))
                {
                    string W = L + "_" + u;
                    if (u == "" || Str(App[W + "_M1_1"]) != M1_1) continue;
                    Mod++;
                    if (B1_ID != null && Str(App[W + "_M1_2"]) != B1_ID) continue;
                    if (L == "OL_Guest") { YK++; continue; }
                    HY++;
                    S.Append("<a href=\"AspxOS_User.aspx?A=LookUser&LookUser=" + HttpUtility.UrlEncode(u) + "\" target=_blank>" + HttpUtility.HtmlEncode(u) + "</a> ");
                }
            Names = S.ToString();
        }
        //模块在线：网站在线、本模块在线、本模块在线会员、在线游客、会员名单
        public void User_WZ(string M1_1, ref int Web, ref int Mod, ref int HY, ref int YK, ref string Names)
        {
            OL_Count(M1_1, null, ref Web, ref Mod, ref HY, ref YK, ref Names);
        }
        //版块在线：网站在线、本模块在线、本版在线会员、本版在线游客、本版会员名单
        public void User_WZ(string M1_1, string B1_ID, ref int Web, ref int Mod, ref int HY, ref int YK, ref string Names)
        {
            OL_Count(M1_1, B1_ID ?? "", ref Web, ref Mod, ref HY, ref YK, ref Names);
        }
        #endregion

        #region 友情链接、事件记录
        //友情链接（P_QZ_W2，W2_3='0'显示，按W2_5排列）
        public string GetLink(string W2_4)
        {
            return Cache("WebLink_" + W2_4, () =>
            {
                StringBuilder S = new StringBuilder();
                foreach (Hashtable R in Rows(SelSQL(), "select W2_2 from P_QZ_W2 where W2_4=@p0 and W2_3='0' order by W2_5,W2_ID", W2_4))
                    S.Append("<span class=WebLink>").Append(Str(R["W2_2"])).Append("</span> ");
                return S.ToString();
            });
        }
        //事件记录的名称（P_QZ_SJ.SJ_2）
        private static readonly string[] SJ_Name = { "0编辑了本贴", "1置顶了本贴", "3总置顶了本贴", "4取消了置顶", "5删除了本贴",
            "7把本贴设为精华", "8推荐了本贴", "9取消了精华", "10取消了推荐", "11给出了专家分", "12转帐给回复者", "13移动了本贴",
            "14关闭了本贴", "15打开了本贴", "16恢复了本贴", "21加锁了本贴", "22解锁了本贴", "23顶了本贴", "24移到了上级版块" };
        public string SJ(string ID, string SJ_1)
        {
            long n;
            if (!long.TryParse(ID, out n)) return "";
            StringBuilder S = new StringBuilder();
            foreach (Hashtable R in Rows(SelSQL(), "select SJ_2,SJ_3,SJ_4,SJ_5 from P_QZ_SJ where ID=@p0 and SJ_1=@p1 order by SJ_ID", n, SJ_1))
            {
                string Code = Str(R["SJ_2"]), Name = "操作了本贴";
                foreach (string s in SJ_Name)
                {
                    int i = 0;
                    while (i < s.Length && char.IsDigit(s[i])) i++;
                    if (s.Substring(0, i) == Code) Name = s.Substring(i);
                }
                DateTime d;
                string T = DateTime.TryParse(Str(R["SJ_4"]), out d) ? d.ToString("yyyy-MM-dd HH:mm") : Str(R["SJ_4"]);
                S.Append("<div class=SJ>" + T + " <b>" + HttpUtility.HtmlEncode(Str(R["SJ_3"])) + "</b> " + Name);
                if (Str(R["SJ_5"]) != "") S.Append("：" + HttpUtility.HtmlEncode(Str(R["SJ_5"])));
                S.Append("</div>");
            }
            return S.ToString();
        }
        #endregion

        #region 审核过滤、显示
        //自动审核：含有自动审核关键词(9_23)、或有内容却没有中文的，返回"N"
        public string GL_SK(string s)
        {
            s = s ?? "";
            if (s.Trim() == "") return "Y";
            foreach (string k in GetSet("9_23").Split(',', '，', '|', '\n'))
                if (k.Trim() != "" && s.IndexOf(k.Trim(), StringComparison.OrdinalIgnoreCase) >= 0) return "N";
            return Regex.IsMatch(s, "[\u4e00-\u9fa5]") ? "Y" : "N";
        }
        //图片审核：内容中没有图片时返回"Y"
        public string GL_SK_IMG(string s)
        {
            return Regex.IsMatch(s ?? "", @"\[img|<img", RegexOptions.IgnoreCase) ? "N" : "Y";
        }
        //贴子预览（单引号Javascript字符串中的HTML）：UBB转换后去掉换行与反斜杠
        public string ubb3(string s)
        {
            return ubb(s ?? "").Replace("\\", "&#92;").Replace("\r", "").Replace("\n", "").Replace("</script", "&lt;/script");
        }
        //限制贴子中图片的宽度
        public void JsSetPicW(string W)
        {
            int w;
            if (!int.TryParse(W, out w)) w = 570;
            Ctx.Response.Write("<script>window.onload=function(){var a=document.images;for(var i=0;i<a.length;i++){if(a[i].width>" + w + "){a[i].height=a[i].height*" + w + "/a[i].width;a[i].width=" + w + ";}}}</script>");
        }
        #endregion
    }

    /// <summary>AspxOS_BBS.NoticesPointsFiles.cs 以 out 调用 NB_Admin（C# 不能以 ref/out 区分重载）</summary>
    public static class pnxOutExt
    {
        public static void NB_Admin(this pnx p, string LoginName, string M1_1, string B1_ID, out string Names, out int Lev)
        {
            Names = ""; Lev = 0;
            p.NB_Admin(LoginName, M1_1, B1_ID, ref Names, ref Lev);
        }
    }
}
