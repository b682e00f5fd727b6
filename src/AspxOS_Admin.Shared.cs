using System.Collections;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        //belrinia 与 pnx 是同一个公用类对象
        private pnx belrinia { get { return pnx; } }
    }

    //D2_1 的参数键与表单序号的对照表（第一次使用时建立）
    internal class SetForm
    {
        public static Hashtable Serial;
    }
}
