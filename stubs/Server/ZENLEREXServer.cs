// 替身：代替应用服务器（此处无法获得）。在给定的本机回环地址上接收客户端以 XML（含结构）提交的数据集，
// 按 OperationObject 表的对象代码处理，数据来自 SampleData.xml：成员公司的报表数（Figure）、用户（User）、
// 已保存的合并报表（Report，运行期间保存在内存里）。拒绝与错误以带 Message 列的 Exception 表返回。
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;

namespace ZENLEREX.Server
{
    public class ZENLEREXServer
    {
        /// <summary>
        /// 报表各数字列
        /// </summary>
        private static readonly string[] FigureColumns = { "Sdata", "CCData", "CData", "YData", "LastCData", "LastYData" };
        /// <summary>
        /// 返回表与已保存报表的列
        /// </summary>
        private static readonly string[] ReportColumns = { "ReportName", "KjYearPeriod", "LineNo", "ItemName", "Sdata", "CCData", "CData", "YData", "LastCData", "LastYData", "Maker", "MakerName", "MakeDate", "Checker", "CheckerName", "CheckDate" };
        private static DataSet Data;
        private static HttpListener Listener;

        static void Main(string[] args)
        {
            Start(args[0], Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.xml"));
            Console.WriteLine("服务器替身运行于 " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 读入样例数据（已保存的报表回到样例状态），并在 Url 上开始接收请求
        /// </summary>
        public static void Start(string Url, string DataFile)
        {
            DataSet data = new DataSet();
            data.ReadXml(DataFile);
            foreach (string name in ReportColumns)
                if (!data.Tables["Report"].Columns.Contains(name)) data.Tables["Report"].Columns.Add(name);
            Data = data;
            if (Listener != null) return;
            Listener = new HttpListener();
            Listener.Prefixes.Add(Url);
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private static void Serve()
        {
            while (true)
            {
                HttpListenerContext context = Listener.GetContext();
                DataSet ReturnData = new DataSet("ReturnData");
                try
                {
                    DataSet SubmitData = new DataSet();
                    SubmitData.ReadXml(context.Request.InputStream, XmlReadMode.ReadSchema);
                    lock (Listener) ReturnData.Tables.Add(Execute(SubmitData));
                }
                catch (Exception ex)
                {
                    ReturnData.Tables.Clear();
                    DataTable table = ReturnData.Tables.Add("Exception");
                    table.Columns.Add("Message");
                    table.Rows.Add(ex.Message);
                }
                ReturnData.WriteXml(context.Response.OutputStream, XmlWriteMode.WriteSchema);
                context.Response.Close();
            }
        }

        /// <summary>
        /// 按对象代码执行，返回 ReturnTable
        /// </summary>
        private static DataTable Execute(DataSet SubmitData)
        {
            Hashtable condition = new Hashtable();
            foreach (DataRow row in SubmitData.Tables["QueryCondition"].Rows)
                condition[row["Name"].ToString()] = row["Value"].ToString();
            string report = (string)condition["ReportName"];
            string period = (string)condition["KjYearPeriod"];
            DataTable result = NewReportTable();
            DataRow[] stored = Stored(report, period);
            switch (SubmitData.Tables["OperationObject"].Rows[0]["ObjectCode"].ToString())
            {
                case "SYS_UserLogin":
                    DataRow user = FindUser((string)condition["UserCode"]);
                    result = new DataTable("ReturnTable");
                    result.Columns.Add("UserName");
                    result.Columns.Add("Permissions");
                    result.Columns.Add("ServerTime");
                    result.Rows.Add(user["UserName"], user["Permissions"], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
                case "UR_ReportCombineList_Query":
                    if (stored.Length == 0) return Combine(report, period);
                    foreach (DataRow row in stored) result.ImportRow(row);
                    break;
                case "UR_ReportCombineList_Compute":
                    return Combine(report, period);
                case "UR_ReportCombineList_Insert":
                    foreach (DataRow row in stored) row.Delete();
                    foreach (DataRow row in Combine(report, period).Rows)
                    {
                        row["Maker"] = condition["Maker"];
                        row["MakerName"] = FindUser((string)condition["Maker"])["UserName"];
                        row["MakeDate"] = condition["MakeDate"];
                        Data.Tables["Report"].ImportRow(row);
                    }
                    Data.Tables["Report"].AcceptChanges();
                    break;
                case "UR_ReportCombineList_Check":
                case "UR_ReportCombineList_AbandonCheck":
                    if (stored.Length == 0) throw new Exception("报表“" + report + "”" + period + " 期尚未保存，不能审核或弃审！");
                    string checker = (string)condition["Checker"];
                    foreach (DataRow row in stored)
                    {
                        row["Checker"] = checker;
                        row["CheckerName"] = checker == null ? null : FindUser(checker)["UserName"];
                        row["CheckDate"] = condition["CheckDate"];
                    }
                    break;
                default:
                    throw new Exception("服务器没有此对象：" + SubmitData.Tables["OperationObject"].Rows[0]["ObjectCode"]);
            }
            return result;
        }

        private static DataTable NewReportTable()
        {
            DataTable table = new DataTable("ReturnTable");
            foreach (string name in ReportColumns) table.Columns.Add(name);
            return table;
        }

        /// <summary>
        /// 已保存的某报表某期间的各行
        /// </summary>
        private static DataRow[] Stored(string ReportName, string KjYearPeriod)
        {
            ArrayList rows = new ArrayList();
            foreach (DataRow row in Data.Tables["Report"].Rows)
                if (row["ReportName"].ToString() == ReportName && row["KjYearPeriod"].ToString() == KjYearPeriod) rows.Add(row);
            return (DataRow[])rows.ToArray(typeof(DataRow));
        }

        private static DataRow FindUser(string UserCode)
        {
            foreach (DataRow row in Data.Tables["User"].Rows)
                if (row["UserCode"].ToString() == UserCode) return row;
            throw new Exception("用户“" + UserCode + "”不存在！");
        }

        /// <summary>
        /// 合并：各成员公司同一报表、期间的数按行次相加
        /// </summary>
        private static DataTable Combine(string ReportName, string KjYearPeriod)
        {
            DataTable table = NewReportTable();
            foreach (DataRow figure in Data.Tables["Figure"].Rows)
            {
                if (figure["ReportName"].ToString() != ReportName || figure["KjYearPeriod"].ToString() != KjYearPeriod) continue;
                DataRow line = null;
                foreach (DataRow row in table.Rows)
                    if (row["LineNo"].Equals(figure["LineNo"])) line = row;
                if (line == null)
                {
                    line = table.Rows.Add(ReportName, KjYearPeriod, figure["LineNo"], figure["ItemName"]);
                    foreach (string name in FigureColumns) line[name] = "0.00";
                }
                foreach (string name in FigureColumns)
                    if (figure.Table.Columns.Contains(name) && figure[name] != DBNull.Value)
                        line[name] = (decimal.Parse(line[name].ToString()) + decimal.Parse(figure[name].ToString())).ToString("0.00");
            }
            return table;
        }
    }
}
