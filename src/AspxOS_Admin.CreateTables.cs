/*
 * Creates SQL Server tables picked by number from a comma-separated selection, and reports each
 * outcome to the HTTP response as HTML. After pnx.IsReg and GetPower1, it runs TestSQL and stops
 * with a message if the connection status is "N". Each selected number maps to one fixed CREATE
 * TABLE script. The script is built in a StringBuilder, run through pnx.WriteSql, and wrapped in
 * its own try/catch, so a failing table does not end the loop. A closing note tells the operator
 * to copy data over from Access.
 */
namespace AspxOS_EvviTor
{
	using System;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Text;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	
	public partial class AspxOS_Admin : Page
	{
		/// <summary>
		/// Reads the selection, checks the connection, then builds and executes one CREATE TABLE
		/// statement for each selected number. All output goes straight to Response.Write, so
		/// result lines appear inside the scroll box in the order the tokens are processed.
		/// Selecting "1,3" prints P_QZ_B1's line first and then P_QZ_B3's.
		/// </summary>
		private void D2_2_4()
		{
			// These two calls run before the selection is read or any output is written, so
			// whatever they enforce or throw takes effect before any table statement is built.
			pnx.IsReg(evvitor());
			GetPower1();
			// e holds the finished SQL text. s and t receive the connection test's message and
			// status, u is the current token, and v is the table name echoed on success. w is
			// reused for every statement.
			string c;
			string e = "";
			string s = "";
			string t = "";
			string u = "";
			string v = "";
			StringBuilder w = new StringBuilder();
			// The selection arrives as a comma-separated list of case numbers. For example,
			// "1,6,14" requests P_QZ_B1, P_QZ_B6 and P_QZ_U1.
			c = pnx.cf("Sel");
			string ac = c;
			string[] x;
			int y;
			// Splitting on this one-element array cuts only at commas and keeps spaces and empty
			// entries. "1, 6" gives "1" and " 6", and " 6" matches no case label, so tokens must
			// be bare digits. "1,,2" produces an empty middle token that matches no case either.
			char[] z = new char[1];
			z[0] = ',';
			x = ac.Split(z);
			// The style makes the div a 600 by 200 box with vertical scrolling, so a long run of
			// per-table messages stays inside a fixed area.
			base.Response.Write("<style>body,div{font-size:12}.dd{OVERFLOW-Y:auto;width:600;height:200;scrollbar-face-color:#688BC3}</style>");
			base.Response.Write("<body><div class=dd>");
			// TestSQL reports through its two ref arguments: s is a message written to the page
			// unchanged, and t is a status flag. Only the exact value "N" stops the run; any other
			// value lets table creation go ahead.
			TestSQL(ref t, ref s);
			base.Response.Write(s);
			if (t == "N")
			{
				// Message: the database connection failed, so the operation is terminated.
				// Returning here means no CREATE TABLE statement is built or sent.
				base.Response.Write("<br>由于数据库连接失败！操作被终止！<br>");
				return;
			}
			// Tokens are handled left to right, each inside its own try/catch, so a table that
			// fails does not block the tables after it. A repeated number such as "2,2" sends the
			// same statement a second time.
			for (y = 0; y < x.Length; y++)
			{
				u = x[y].ToString();
				// Setting Length to 0 empties the builder. Without it, each statement would be
				// appended to the previous one's text, and the combined string would no longer be
				// a single CREATE TABLE.
				w.Length = 0;
				try
				{
					// Case labels are strings compared exactly, and the number does not follow the
					// table suffix. "1" to "11" create P_QZ_B1 to P_QZ_B11, "12" P_QZ_MB, "13"
					// P_QZ_S1, "14" P_QZ_U1, "15" P_QZ_U1_1, "16" to "23" P_QZ_U2 to P_QZ_U9, "24"
					// P_QZ_BT1, "25" and "26" P_QZ_W1 and P_QZ_W2, "27" P_QZ_FTP, "28" to "31"
					// P_QZ_B12 to P_QZ_B15, and "32" P_QZ_SJ.
					switch (u)
					{
						case "1": // CREATE TABLE [dbo].[P_QZ_B1] (
							// Every case sets v so the success message can name the table. The
							// fragments are joined with no separator, so each column fragment
							// carries its own trailing comma and the last one before ") ON" has
							// none. Adding a column at the end means moving that comma.
							v = "P_QZ_B1";
							w.Append("CREATE TABLE [dbo].[P_QZ_B1] (");
							// IDENTITY (1, 1) makes SQL Server number new rows 1, 2, 3 and so on.
							// None of these scripts declares a PRIMARY KEY or UNIQUE constraint,
							// so the identity column is the only key-like column in each table.
							w.Append("[B1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[SubID] [decimal](18, 0) NULL ,");
							// Chinese_PRC_CI_AS compares case-insensitively and
							// accent-sensitively, so 'abc' equals 'ABC' in comparisons on this
							// column. Every nvarchar and text column in these scripts uses this
							// collation.
							w.Append("[B1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B1_2] [int] NULL ,");
							w.Append("[B1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B1_5] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "2": // CREATE TABLE [dbo].[P_QZ_B2] (
							v = "P_QZ_B2";
							// In this table B6_14 is nvarchar(100) and B6_15 is text, whereas
							// P_QZ_B6 declares them as nvarchar(50) and nvarchar(255).
							w.Append("CREATE TABLE [dbo].[P_QZ_B2] (");
							w.Append("[B2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B6_ID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_1] [datetime] NULL ,");
							w.Append("[B6_14] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_15] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							// Each script with a text column ends in TEXTIMAGE_ON [PRIMARY], which
							// puts the large-value data on the PRIMARY filegroup; scripts without
							// one use plain ON [PRIMARY]. SQL Server rejects TEXTIMAGE_ON on a
							// table that has no such column, so keep the two in step when adding
							// or removing a text column.
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "3": // CREATE TABLE [dbo].[P_QZ_B3] (
							v = "P_QZ_B3";
							w.Append("CREATE TABLE [dbo].[P_QZ_B3] (");
							// Here B6_ID is NOT NULL and has no IDENTITY, unlike P_QZ_B6.
							// Otherwise the column list matches P_QZ_B6 column for column, so
							// every insert into this table must supply B6_ID explicitly.
							w.Append("[B6_ID] [decimal](18, 0) NOT NULL ,");
							w.Append("[SubID] [decimal](18, 0) NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_1] [datetime] NULL ,");
							w.Append("[B6_2] [datetime] NULL ,");
							w.Append("[B6_3] [int] NULL ,");
							w.Append("[B6_3_2] [int] NULL ,");
							w.Append("[B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_8] [datetime] NULL ,");
							w.Append("[B6_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_11] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_12] [int] NULL ,");
							w.Append("[B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_14] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_15] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_16] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_17] [int] NULL ,");
							w.Append("[B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_19] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "4": // CREATE TABLE [dbo].[P_QZ_B4] (
							v = "P_QZ_B4";
							w.Append("CREATE TABLE [dbo].[P_QZ_B4] (");
							w.Append("[B4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							// B1_ID is text in this table but decimal(18, 0) in P_QZ_B1, P_QZ_B3,
							// P_QZ_B6, P_QZ_B11, P_QZ_BT1, P_QZ_B12 and P_QZ_B15. SQL Server does
							// not allow text in = comparisons, so matching this column against
							// those IDs needs a conversion.
							w.Append("[B1_ID] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "5": // CREATE TABLE [dbo].[P_QZ_B5] (
							v = "P_QZ_B5";
							w.Append("CREATE TABLE [dbo].[P_QZ_B5] (");
							w.Append("[B5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B6_ID] [decimal](18, 0) NULL ,");
							w.Append("[B5_1] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "6": // CREATE TABLE [dbo].[P_QZ_B6] (
							// P_QZ_B6's B6_ID is generated by the identity. P_QZ_B2, P_QZ_B5,
							// P_QZ_B12 and P_QZ_B15 each declare a nullable B6_ID of the same
							// decimal(18, 0) type.
							v = "P_QZ_B6";
							w.Append("CREATE TABLE [dbo].[P_QZ_B6] (");
							w.Append("[B6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[SubID] [decimal](18, 0) NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_1] [datetime] NULL ,");
							w.Append("[B6_2] [datetime] NULL ,");
							w.Append("[B6_3] [int] NULL ,");
							w.Append("[B6_3_2] [int] NULL ,");
							w.Append("[B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_8] [datetime] NULL ,");
							w.Append("[B6_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_11] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_12] [int] NULL ,");
							w.Append("[B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_14] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_15] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_16] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_17] [int] NULL ,");
							w.Append("[B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_19] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "7": // CREATE TABLE [dbo].[P_QZ_B7] (
							v = "P_QZ_B7";
							w.Append("CREATE TABLE [dbo].[P_QZ_B7] (");
							w.Append("[B7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[ID] [decimal](18, 0) NULL ,");
							// nvarchar(3500) stays under SQL Server's 4000-character ceiling for
							// nvarchar(n). A length above 4000 would make SQL Server reject the
							// statement.
							w.Append("[B7_1] [nvarchar] (3500) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B7_2] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B7_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "8": // CREATE TABLE [dbo].[P_QZ_B8] (
							v = "P_QZ_B8";
							w.Append("CREATE TABLE [dbo].[P_QZ_B8] (");
							w.Append("[B8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[ID] [decimal](18, 0) NULL ,");
							w.Append("[B8_1] [int] NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "9": // CREATE TABLE [dbo].[P_QZ_B9] (
							v = "P_QZ_B9";
							w.Append("CREATE TABLE [dbo].[P_QZ_B9] (");
							w.Append("[B9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B9_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B9_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B9_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B9_4] [datetime] NULL ,");
							w.Append("[B9_5] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "10": // CREATE TABLE [dbo].[P_QZ_B10] (
							v = "P_QZ_B10";
							w.Append("CREATE TABLE [dbo].[P_QZ_B10] (");
							w.Append("[B10_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B10_1] [int] NULL ,");
							w.Append("[B10_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B10_3] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B10_4] [int] NULL ,");
							w.Append("[B10_5] [int] NULL ,");
							w.Append("[B10_6] [int] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "11": // CREATE TABLE [dbo].[P_QZ_B11] (
							v = "P_QZ_B11";
							w.Append("CREATE TABLE [dbo].[P_QZ_B11] (");
							w.Append("[B11_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[B11_1] [nvarchar] (30) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B11_2] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B11_3] [datetime] NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "12": // CREATE TABLE [dbo].[P_QZ_MB] (
							v = "P_QZ_MB";
							w.Append("CREATE TABLE [dbo].[P_QZ_MB] (");
							w.Append("[MB_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[M1_1] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[M1_2] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[M1_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[M1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[M1_5] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "13": // CREATE TABLE [dbo].[P_QZ_S1] (
							v = "P_QZ_S1";
							w.Append("CREATE TABLE [dbo].[P_QZ_S1] (");
							w.Append("[S1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[S1_1] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[S1_2] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "14": // CREATE TABLE [dbo].[P_QZ_U1] (
							v = "P_QZ_U1";
							w.Append("CREATE TABLE [dbo].[P_QZ_U1] (");
							w.Append("[U1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_4] [datetime] NULL ,");
							w.Append("[U1_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_6] [datetime] NULL ,");
							w.Append("[U1_7] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_8] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_10] [nvarchar] (60) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_11] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_12] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_13] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							// numeric(18, 0) behaves the same as decimal(18, 0) in SQL Server:
							// whole numbers of up to 18 digits. U1_29 to U1_31 are float and hold
							// approximate values instead.
							w.Append("[U1_14] [numeric](18, 0) NULL ,");
							w.Append("[U1_15] [numeric](18, 0) NULL ,");
							w.Append("[U1_16] [numeric](18, 0) NULL ,");
							w.Append("[U1_17] [numeric](18, 0) NULL ,");
							w.Append("[U1_18] [numeric](18, 0) NULL ,");
							w.Append("[U1_19] [numeric](18, 0) NULL ,");
							w.Append("[U1_20] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_22] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_23] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_24] [int] NULL ,");
							w.Append("[U1_25] [datetime] NULL ,");
							w.Append("[U1_26] [int] NULL ,");
							w.Append("[U1_27] [int] NULL ,");
							w.Append("[U1_28] [int] NULL ,");
							w.Append("[U1_29] [float] NULL ,");
							w.Append("[U1_30] [float] NULL ,");
							w.Append("[U1_31] [float] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "15": // CREATE TABLE [dbo].[P_QZ_U1_1] (
							v = "P_QZ_U1_1";
							w.Append("CREATE TABLE [dbo].[P_QZ_U1_1] (");
							w.Append("[ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_3] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_4] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "16": // CREATE TABLE [dbo].[P_QZ_U2] (
							v = "P_QZ_U2";
							w.Append("CREATE TABLE [dbo].[P_QZ_U2] (");
							w.Append("[U2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U2_1] [nvarchar] (16) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U2_2] [datetime] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "17": // CREATE TABLE [dbo].[P_QZ_U3] (
							v = "P_QZ_U3";
							w.Append("CREATE TABLE [dbo].[P_QZ_U3] (");
							w.Append("[U3_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							// U1_1 is nvarchar(50) here but nvarchar(20) in the other tables,
							// including P_QZ_U1. A value longer than 20 characters stored here
							// will not fit those columns.
							w.Append("[U1_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U3_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U3_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "18": // CREATE TABLE [dbo].[P_QZ_U4] (
							v = "P_QZ_U4";
							w.Append("CREATE TABLE [dbo].[P_QZ_U4] (");
							w.Append("[U4_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							// SubID is nvarchar(50) here, while P_QZ_B1, P_QZ_B3, P_QZ_B6,
							// P_QZ_FTP and P_QZ_B15 declare it as decimal(18, 0). Comparing SubID
							// across these tables depends on SQL Server converting between the two
							// types.
							w.Append("[SubID] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U4_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U4_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "19": // CREATE TABLE [dbo].[P_QZ_U5] (
							v = "P_QZ_U5";
							w.Append("CREATE TABLE [dbo].[P_QZ_U5] (");
							w.Append("[U5_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U5_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U5_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U5_3] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "20": // CREATE TABLE [dbo].[P_QZ_U6] (
							v = "P_QZ_U6";
							w.Append("CREATE TABLE [dbo].[P_QZ_U6] (");
							w.Append("[U6_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U6_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U6_2] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U6_3] [datetime] NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "21": // CREATE TABLE [dbo].[P_QZ_U7] (
							v = "P_QZ_U7";
							w.Append("CREATE TABLE [dbo].[P_QZ_U7] (");
							w.Append("[U7_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U7_1] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U7_2] [text] COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U7_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U7_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U7_5] [datetime] NULL ,");
							w.Append("[U7_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "22": // CREATE TABLE [dbo].[P_QZ_U8] (
							v = "P_QZ_U8";
							w.Append("CREATE TABLE [dbo].[P_QZ_U8] (");
							w.Append("[U8_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							// U1_1 is NOT NULL only in this table, so an insert that leaves it out
							// fails. Apart from the identity columns, the only other NOT NULL
							// column in these scripts is B6_ID in P_QZ_B3.
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NOT NULL ,");
							w.Append("[U8_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U8_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "23": // CREATE TABLE [dbo].[P_QZ_U9] (
							v = "P_QZ_U9";
							w.Append("CREATE TABLE [dbo].[P_QZ_U9] (");
							w.Append("[U9_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "24": // CREATE TABLE [dbo].[P_QZ_BT1] (
							v = "P_QZ_BT1";
							w.Append("CREATE TABLE [dbo].[P_QZ_BT1] (");
							w.Append("[BT1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[BT1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[BT1_2] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[BT1_3] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "25": // CREATE TABLE [dbo].[P_QZ_W1] (
							v = "P_QZ_W1";
							w.Append("CREATE TABLE [dbo].[P_QZ_W1] (");
							w.Append("[W1_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[W1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W1_2] [nvarchar] (8) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W1_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W1_4] [text] COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
							break;
						case "26": // CREATE TABLE [dbo].[P_QZ_W2] (
							v = "P_QZ_W2";
							w.Append("CREATE TABLE [dbo].[P_QZ_W2] (");
							w.Append("[W2_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[W2_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W2_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W2_3] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W2_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[W2_5] [int] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "27": // CREATE TABLE [dbo].[P_QZ_FTP] (
							v = "P_QZ_FTP";
							w.Append("CREATE TABLE [dbo].[P_QZ_FTP] (");
							w.Append("[FTP_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[SubID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[FTP1_1] [int] NULL ,");
							w.Append("[FTP1_2] [int] NULL ,");
							w.Append("[FTP1_3] [datetime] NULL ,");
							w.Append("[FTP1_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[FTP1_5] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[FTP1_6] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[D] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "28": // CREATE TABLE [dbo].[P_QZ_B12] (
							v = "P_QZ_B12";
							w.Append("CREATE TABLE [dbo].[P_QZ_B12] (");
							w.Append("[B12_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[B6_ID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B12_1] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B12_2] [datetime] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "29": // CREATE TABLE [dbo].[P_QZ_B13] (
							v = "P_QZ_B13";
							w.Append("CREATE TABLE [dbo].[P_QZ_B13] (");
							w.Append("[B13_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B13_1] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B13_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B13_3] [int] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "30": // CREATE TABLE [dbo].[P_QZ_B14] (
							v = "P_QZ_B14";
							w.Append("CREATE TABLE [dbo].[P_QZ_B14] (");
							w.Append("[B14_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B14_1] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B14_2] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B14_3] [datetime] NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "31": // CREATE TABLE [dbo].[P_QZ_B15] (
							v = "P_QZ_B15";
							w.Append("CREATE TABLE [dbo].[P_QZ_B15] (");
							// P_QZ_B15 gets its own identity, B15_ID, and keeps B6_ID as a plain
							// nullable column. It repeats P_QZ_B6's columns except B6_11, B6_12
							// and B6_15, and lists B6_ID before SubID.
							w.Append("[B15_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[B6_ID] [decimal](18, 0) NULL ,");
							w.Append("[SubID] [decimal](18, 0) NULL ,");
							w.Append("[B1_ID] [decimal](18, 0) NULL ,");
							w.Append("[U1_1] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[U1_1_2] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_1] [datetime] NULL ,");
							w.Append("[B6_2] [datetime] NULL ,");
							w.Append("[B6_3] [int] NULL ,");
							w.Append("[B6_3_2] [int] NULL ,");
							w.Append("[B6_4] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_5] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_6] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_7] [nvarchar] (2) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_8] [datetime] NULL ,");
							w.Append("[B6_9] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_10] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_13] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_14] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_16] [nvarchar] (40) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_17] [int] NULL ,");
							w.Append("[B6_18] [nvarchar] (7) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_19] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_20] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[B6_21] [nvarchar] (1) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
						case "32": // CREATE TABLE [dbo].[P_QZ_SJ] (
							v = "P_QZ_SJ";
							w.Append("CREATE TABLE [dbo].[P_QZ_SJ] (");
							w.Append("[SJ_ID] [decimal](18, 0) IDENTITY (1, 1) NOT NULL ,");
							w.Append("[ID] [decimal](18, 0) NULL ,");
							w.Append("[SJ_1] [nvarchar] (4) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[SJ_2] [nvarchar] (3) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[SJ_3] [nvarchar] (20) COLLATE Chinese_PRC_CI_AS NULL ,");
							w.Append("[SJ_4] [datetime] NULL ,");
							w.Append("[SJ_5] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ");
							w.Append(") ON [PRIMARY]");
							break;
					}
					// For a token that matches a case, e is the complete CREATE TABLE text. The
					// success line is written only after pnx.WriteSql returns, so an exception
					// from it skips straight to the catch.
					e = w.ToString();
					pnx.WriteSql(e);
					// Message: table v, shown in red, created successfully.
					base.Response.Write("<br>表<font color=red>" + v + "</font>创建成功！<br>");
				}
				catch (Exception)
				{
					// Message: creation failed, possibly because the table already exists. Every
					// exception type lands here, and the exception object is discarded, so other
					// causes produce the same text.
					base.Response.Write("<br>创建失败！原因：可能数据表已存在。<br>");
				}
			}
			// Written once, after the loop. It tells the operator to next copy the templates,
			// settings, page code and similar data from Access into SQL, and to make sure that
			// data is present before switching to the SQL database. It also closes the scroll div
			// opened at the start.
			base.Response.Write("<font color=red>下一步，请把Access中的：模版、设置、网页代码等资料复制进SQL里去！<br>请确保SQL中有以上数据资料后才能启用SQL数据库</font></div>");
		}
	}
}
