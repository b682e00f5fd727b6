/*
 * Lookups for the admin and install pages. Rights come from P_QZ_U3 through a per-user Application
 * cache that User_U3_Ref clears by key prefix; PowerList turns identity codes and numbered rights
 * into display names, GetZT does the same for penalty codes, and JsIs writes a client-side confirm
 * helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace AspxOS_Tools
{
    /// <summary>
    /// 后台管理与安装页使用的成员：管理员身份与权限项目(P_QZ_U3)、处罚状态(P_QZ_U8)、确认对话框。
    /// </summary>
    public partial class pnx
    {
        #region 管理员身份与权限
        //各身份(U3_1)的名称及其权限项目（编号1起；A1 的 0 号为查看注册卡）
        private static readonly Dictionary<string, string[]> PowerList = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "A0", new[] { "系统管理员", "", "系统主管", "事务主管" } },
            { "A1", new[] { "总管员", "查看注册卡", "ServU系统", "会员系统", "网站页面", "社区系统" } },
            { "A2", new[] { "会员系统管理员", "", "头像设置", "帐号与IP管理", "社区邮件", "通讯录", "收藏网站", "记事本", "页面模板", "注册设置" } },
            { "A3", new[] { "网站系统管理员", "", "模板管理", "网页管理" } },
            { "A4", new[] { "社区系统管理员", "", "社区参数", "版块管理", "社区统计", "社区设置", "论坛版务", "页面模板", "贴子审核" } },
            { "A5", new[] { "文章系统管理员", "", "文章参数", "类别管理", "文章统计", "文章设置" } },
            { "A9", new[] { "下载系统管理员", "", "下载参数", "类别管理", "文件管理", "下载设置", "页面模板", "资料审核", "资料管理" } },
            { "A11", new[] { "ServU系统管理员", "", "ServU设置", "帐户管理", "页面模板" } }
        };

        //会员在某一身份下的权限（P_QZ_U3.U3_2，逗号分隔的编号），没有时为空字符串
        public string User_U3_2_Get(string LoginName, string U3_1)
        {
            // Names over 20 characters cannot come from GL_Login, so they return "" without a
            // query.
            if (string.IsNullOrEmpty(LoginName) || LoginName.Length > 20) return "";
            // The key lower-cases the name, so logins differing only in case share one entry;
            // every key starts with U3_2_, which is the prefix User_U3_Ref clears.
            return Cache("U3_2_" + LoginName.ToLower() + "_" + U3_1, () =>
                Str(First(Rows(SelSQL(), "select U3_2 from P_QZ_U3 where U1_1=@p0 and U3_1=@p1", LoginName, U3_1), "U3_2")));
        }

        //P_QZ_U3 改动之后：清除缓存的权限
        public void User_U3_Ref() { ClearApp("U3_2_"); }

        //身份的权限项目数
        public int GetPowerNum(string U3_1)
        {
            string[] P;
            // Entries 0 (identity name) and 1 (right number 0) are not counted, so A0 with four
            // entries has 2 rights and an unknown code has 0.
            return PowerList.TryGetValue(U3_1 ?? "", out P) ? P.Length - 2 : 0;
        }

        //身份名称及权限名称（U3_2 可为逗号分隔的多个编号）
        public void GetPowerName(string U3_1, string U3_2, ref string Name, ref string Text)
        {
            string[] P;
            // Unknown identities fall back to the raw codes so the caller still has text to show.
            if (!PowerList.TryGetValue(U3_1 ?? "", out P)) { Name = U3_1 ?? ""; Text = U3_2 ?? ""; return; }
            Name = P[0];
            List<string> L = new List<string>();
            foreach (string s in (U3_2 ?? "").Split(','))
            {
                int n;
                // Right number n sits at P[n+1]: for A4, "7" maps to P[8], 贴子审核. Non-numeric or
                // out-of-range numbers, and numbers landing on an empty slot (right 0 outside A1),
                // are dropped.
                if (int.TryParse(s.Trim(), out n) && n >= 0 && n + 1 < P.Length && P[n + 1] != "") L.Add(P[n + 1]);
            }
            Text = string.Join(" ", L.ToArray());
        }
        #endregion

        #region 处罚状态 P_QZ_U8
        //U8_1 的状态代码对应的显示文字
        public string GetZT(string U8_1)
        {
            // Null is treated as empty; unknown codes, empty included, give "".
            switch (U8_1 ?? "")
            {
                case "H1": return "<font color=#f60>屏蔽发言</font>";
                case "H2": return "<font color=#f00>禁止发言</font>";
                case "H3": return "<font color=#f00>禁止登陆</font>";
                case "H4": return "<font color=#900>死机</font>";
                case "H5": return "<font color=#00f>锁死IP</font>";
                case "H6": return "<font color=#00f>封闭IP段</font>";
                default: return "";
            }
        }

        //P_QZ_U8 改动之后：User_U8_CK 每次都从 P_QZ_U8 读取，没有要刷新的缓存
        public void User_U8_Ref() { }

        //全体会员的资料改动之后（如全体加分）：重新载入各在线会员缓存的资料（User_Cache）
        public void Ref_User_Cache()
        {
            List<string> Names = new List<string>();
            // Keys look like OL_User_<name>_U1_1; 8 is the length of "OL_User_" and 13 adds
            // "_U1_1", so OL_User_tom_U1_1 yields tom.
            foreach (string k in App.AllKeys)
                if (k != null && k.StartsWith("OL_User_") && k.EndsWith("_U1_1")) Names.Add(k.Substring(8, k.Length - 13));
            // Each name is read again from P_QZ_U1; a member that no longer exists has its keys
            // removed by User_Cache.
            foreach (string n in Names) User_Cache(n);
        }

        //清除以 Prefix 开头的 Application 项
        private static void ClearApp(string Prefix)
        {
            App.Lock();
            try
            {
                List<string> Keys = new List<string>();
                // Keys are gathered first and removed afterwards, all while the lock is held;
                // finally releases the lock even if a removal throws.
                foreach (string k in App.AllKeys) if (k != null && k.StartsWith(Prefix)) Keys.Add(k);
                foreach (string k in Keys) App.Remove(k);
            }
            finally { App.UnLock(); }
        }
        #endregion

        #region Javascript
        //IS(代码,提示)：确认之后才执行代码
        public void JsIs()
        {
            // The helper evaluates Code only after the user confirms Msg.
            Ctx.Response.Write("<script>function IS(Code,Msg){if(confirm(Msg)){eval(Code);}}</script>");
        }
        #endregion
    }
}
