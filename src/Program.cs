/*
 * Starts the client. It signs in with the ServerUrl and UserCode app settings and opens
 * UR_ReportCombineList as the main window only if sign-in succeeds. SignIn sends a SYS_UserLogin
 * request and stores the user name, permission codes and server time from the reply in
 * StaticVariable, where later forms read them.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Client.UR;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client
{
    /// <summary>
    /// 程序入口：按设置登录用户，然后打开合并报表窗口
    /// </summary>
    public class Program
    {
        [STAThread]
        static void Main()
        {
            // A failed sign-in ends the program after its message box has been shown.
            if (!SignIn(ConfigurationManager.AppSettings["ServerUrl"], ConfigurationManager.AppSettings["UserCode"])) return;
            Application.Run(new UR_ReportCombineList());
        }

        /// <summary>
        /// 通过服务器登录用户，取得用户名称、已授予的权限编码与服务器时间；失败时提示并返回 false
        /// </summary>
        public static bool SignIn(string ServerUrl, string UserCode)
        {
            // The URL is set first because every later request goes through this shared proxy.
            StaticVariable.sZENLEREXWebService.Url = ServerUrl;
            DataSet SubmitData = new AccessDataSet().CreatInDataSet("SYS_UserLogin");
            DataTable QueryCondition = SubmitData.Tables.Add("QueryCondition");
            QueryCondition.Columns.Add("Name");
            QueryCondition.Columns.Add("Value");
            QueryCondition.Rows.Add("UserCode", UserCode);
            DataSet ReturnData = new DataSet();
            if (!StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {
                // Execute returns false only when the reply has an Exception table with a Message
                // column, so the first row's message is read directly.
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            DataRow user = ReturnData.Tables["ReturnTable"].Rows[0];
            StaticVariable.OperationUserCode = UserCode;
            StaticVariable.OperationUserName = user["UserName"].ToString();
            // Permissions arrives as one comma-separated string. "A,B" gives "A" and "B", while
            // "A, B" keeps the leading space in " B", which then fails an exact permission check.
            StaticVariable.PermissionCodes = user["Permissions"].ToString().Split(',');
            // Setting NewDateTime stores the gap between server time and local time, so later
            // reads follow the server clock.
            StaticVariable.NewDateTime = DateTime.Parse(user["ServerTime"].ToString());
            return true;
        }
    }
}
