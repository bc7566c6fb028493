/*
 * Sends a request DataSet to the server as one UTF-8 XML string with its schema, and reads the
 * reply back the same way. Failure is signalled by an Exception table with a Message column, which
 * Execute also builds itself when the connection fails.
 */
using System.Data;
using System.IO;
using System.Net;
using System.Text;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 客户端的 Web 服务代理：把提交数据集连同结构以 XML 发给服务器，并按同样格式读取返回数据集
    /// </summary>
    public class ZENLEREXWebService
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string Url = string.Empty;

        /// <summary>
        /// 执行服务器对象；返回数据集含有带 Message 列的 Exception 表时为失败，连不上服务器时自建该表
        /// </summary>
        public bool Execute(DataSet SubmitData, ref DataSet ReturnData)
        {
            StringWriter writer = new StringWriter();
            // The schema is written so the receiver can rebuild the tables and columns with
            // XmlReadMode.ReadSchema.
            SubmitData.WriteXml(writer, XmlWriteMode.WriteSchema);
            ReturnData = new DataSet();
            try
            {
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                ReturnData.ReadXml(new StringReader(client.UploadString(this.Url, writer.ToString())), XmlReadMode.ReadSchema);
            }
            catch (WebException ex)
            {
                DataTable table = ReturnData.Tables.Add("Exception");
                table.Columns.Add("Message");
                table.Rows.Add("无法连接服务器：" + ex.Message);
            }
            // A reply counts as failure whenever it holds an Exception table with a Message
            // column, whether the server sent it or the catch above added it. Exceptions other
            // than WebException, such as unreadable XML, are not caught here.
            return !(ReturnData.Tables.Contains("Exception") && ReturnData.Tables["Exception"].Columns.Contains("Message"));
        }
    }
}
