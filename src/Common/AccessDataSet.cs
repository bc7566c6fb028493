/*
 * Builds the request DataSet, named SubmitData, with a one-row OperationObject table that holds
 * the object code. SignIn adds a QueryCondition table to it and then sends it through
 * ZENLEREXWebService.Execute.
 */
using System.Data;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 提交数据集的创建
    /// </summary>
    public class AccessDataSet
    {
        /// <summary>
        /// 创建提交数据集，其 OperationObject 表指明服务器要执行的对象代码
        /// </summary>
        public DataSet CreatInDataSet(string ObjectCode)
        {
            DataSet SubmitData = new DataSet("SubmitData");
            DataTable table = SubmitData.Tables.Add("OperationObject");
            table.Columns.Add("ObjectCode");
            table.Rows.Add(ObjectCode);
            return SubmitData;
        }
    }
}
