/*
 * Makes one P_QZ_MB row the active one in its M1_1/M1_2 group: it sets M1_4 to N on the whole
 * group, then Y on that row, sets the matching Application entry to null and redirects to the
 * D2_1_4 list.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspxOS_EvviTor {
    public partial class AspxOS_Admin : System.Web.UI.Page {

private void D2_1_9(){
pnx.IsReg(this.evvitor());
String sql,M1_1,M1_2,M1_3,M1_4;
String ID=pnx.cf("ID");

M1_1=pnx.cfw("M1_1");
M1_2=pnx.cfw("M1_2");
M1_3=pnx.cfw("M1_3");
M1_4=pnx.cfw("M1_4");

long MB_ID;
if(M1_1=="" || M1_2=="" || !long.TryParse(ID,out MB_ID)){
pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","操作失败！");
return;
}
this.Get_D2_1_4_Power(M1_1);
this.Get_D2_1_4_Power(pnx.GetDB("select M1_1 from P_QZ_MB where MB_ID="+MB_ID.ToString(),"M1_1"));
sql="update P_QZ_MB set M1_4='N' where M1_1='"+M1_1+"' and M1_2='"+M1_2+"'";
pnx.WriteDB(sql);

// This must run after the group reset; in the other order the chosen row would be set back to N.
sql="update P_QZ_MB set M1_4='Y' where MB_ID="+MB_ID.ToString();
pnx.WriteDB(sql);

this.Application.Lock();
this.Application["MB_"+M1_1+"_"+M1_2]=null;
this.Application.UnLock();

pnx.GoTo("AspxOS_Admin.aspx?A=D2_1_4&S1_1="+M1_1+"&MSG="+M1_2);

}



    }
}
