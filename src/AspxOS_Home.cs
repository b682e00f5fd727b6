/*
 * Renders a home page from a template and wraps it in a shared header and footer. Page_Load first
 * calls pnx.IsReg with an argument built from the current time by evvitor, which fills the name,
 * version and reg fields. It then reads the login name from cookie "p1" and passes the "A" cookie
 * to D1_1. D1_1 checks access, reads the template and writes it to the response. Unless an option
 * cookie says otherwise, D1_1 also calls web_head to inject the navigation pieces and web_end to
 * emit the footer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using AspxOS_Tools;
using System.Data.SqlClient;

namespace AspxOS_EvviTor
{
    public class AspxOS_Home : Page
    {
        /// <summary>
        /// A single pnx instance serves every helper call for the lifetime of this page request.
        /// </summary>
        pnx pnx = new pnx();

        /// <summary>
        /// Captured at the very start of Page_Load so that the value handed to pnx.End covers the
        /// whole request.
        /// </summary>
        private DateTime BeginTime;
        private string AspxOS_NO;
        private string AspxOS_Name;
        private string AspxOS_Ver;
        private string AspxOS_Chg;
        private string AspxOS_Reg;

        /// <summary>
        /// Template key; it is passed to ReadMB and to the User_WZ access check in D1_1.
        /// </summary>
        private string M1_1;
        private string MB_Menu;
        private string LoginName;

        private string Web_Code;
        private string Web_Banner;

        //系统授权的许可数量
        private int AspxOS_MaxUser;

        /// <summary>
        /// The order matters: the reg fields and LoginName must be filled before D1_1 runs, because
        /// D1_1 and the footer it may write both read them.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            BeginTime = DateTime.Now;
            M1_1 = "I";
            AspxOS_NO = "0";//请求授权的编号
            AspxOS_Chg = "0";
            string Licenses = "";//个人还是企业
            string RegDate = "";//产品注册日期
            string OverDate = "";//产品到期日期

            //用类库验证授权状态
            pnx.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_MaxUser, ref AspxOS_Reg, ref Licenses, ref RegDate, ref OverDate);

            //获取COOKIES登陆用户名
            LoginName = pnx.JieMi(evvitor(), pnx.GCK("p1"), pnx.GetKey());
            Web_Code = pnx.GetSet("9_33");
            // The "A" cookie selects which template ReadW1 loads.
            D1_1(pnx.ck("A"));
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// The Load handler is attached here, so Page_Load runs only because InitializeComponent is
        /// called.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void web_head()
        {
            //使用模版
            MB_Menu = pnx.ReadMB(M1_1, "02");

            //显示头部条状导航
            Web_Banner = pnx.GetSet("8");

            //修改页头Head部分
            this.Response.Write("<title>" + pnx.GetSet("0") + "</title>");
            this.Response.Write("<script>GoToBack='index.aspx'</script>");
            // LoginName comes from a cookie, so JsText escapes it before it is placed inside the
            // single-quoted script literal.
            this.Response.Write("<script>LoginName='" + JsText(LoginName) + "'</script>");
        }
        private void web_end()
        {
            //启用授权会员登记版权的功能
            pnx.End(BeginTime, AspxOS_Name, AspxOS_Ver, AspxOS_Chg, AspxOS_Reg);
        }
        /// <summary>
        /// A is the template selector. The access check runs before any output is written.
        /// </summary>
        private void D1_1(string A)
        {
            //检查权限
            pnx.User_WZ(LoginName, M1_1, A);

            string Only = pnx.ck("OnlyMyCode");
            string NotLook = pnx.ck("NoLookBanQuan");

            //读模版
            StringBuilder B = new StringBuilder();
            B.Append(pnx.ReadW1(A));

            // With OnlyMyCode set to "Y", the template is written exactly as read: web_head is not
            // called and none of the placeholders are replaced.
            if (Only == "Y")
            {
                this.Response.Write(B);
            }
            else
            {
                // web_head must run before the Replace calls below, because it is what fills
                // MB_Menu and Web_Banner.
                web_head();
                //替换导航条及总导航条及公用代码模版
                this.Response.Write(B.Replace("<!--导航条模板-->", MB_Menu).Replace("<!--总导航条-->", Web_Banner).Replace("<!--公用代码-->", Web_Code));
            }

            //版权申明
            if (NotLook != "Y")
            {
                web_end();
            }
        }
        /// <summary>
        /// Builds the time-based string that is passed as the first argument to pnx.IsReg and
        /// pnx.JieMi. Its result changes every minute.
        /// </summary>
        private string evvitor()
        {
                char FenGeFu = '-';

                //字符偏移量
                int shijichushu1 = 3;
                int shijichushu2 = 30;

                //获取当前时间：年月日时分
                DateTime Date = DateTime.Now;
                // Month, day, hour and minute are not zero-padded, so the length of this string
                // varies with the current time.
                string Date6 = Date.Year.ToString() + Date.Month.ToString() + Date.Day.ToString() + Date.Hour.ToString() + Date.Minute.ToString();

                //--------------------------------
                //替换分隔符：
                //--------------------------------
                StringBuilder s1 = new StringBuilder();
                // Adding a char to an int gives an int, so each output item is a decimal number.
                // For example, '2' (code 50) at index 0 becomes 53.
                for (int i = 0; i < Date6.Length; i++)
                {
                    //每个字符都加：偏移量+次数
                    s1.Append(Date6[i] + shijichushu1 + i).Append(FenGeFu);
                }
                string AnPin_Date = s1.ToString();
                // Removes only the trailing separator; the separators between items remain and are
                // encoded by the second pass.
                AnPin_Date = AnPin_Date.TrimEnd(FenGeFu);

                // Clears the builder so the second pass can reuse it.
                s1.Length = 0;
                // The same transform is applied to every character of the first result, with an
                // offset of 30. For example, '5' (code 53) at index 0 becomes 83.
                for (int i = 0; i < AnPin_Date.Length; i++)
                {
                    //每个字符都加：偏移量+次数
                    s1.Append(AnPin_Date[i] + shijichushu2 + i).Append(FenGeFu);
                }
                string HZ_Date = s1.ToString();
                HZ_Date = HZ_Date.TrimEnd(FenGeFu);

                return HZ_Date;
        }

        //JS字符串转义
        private static string JsText(string Value)
        {
            // Null becomes an empty string.
            if (Value == null) return "";
            StringBuilder sb = new StringBuilder(Value.Length);
            foreach (char c in Value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\x3c"); break;
                    case '>': sb.Append("\\x3e"); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
