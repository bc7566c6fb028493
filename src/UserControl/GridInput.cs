/*
 * Entry grid built on C1FlexGrid. GridDataSource copies a DataTable into the cells below the fixed
 * rows, matching each grid column's Name to a data column of the same name. The other properties
 * only hold values; nothing in this class reads them.
 */
using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 数据录入表格
    /// </summary>
    public class GridInput : C1FlexGrid
    {
        /// <summary>
        /// Kept only for the getter. The grid does not watch this table, so later changes to it
        /// appear only after the property is set again.
        /// </summary>
        private DataTable _GridDataSource;

        /// <summary>
        /// 表格的数据源：按列名填入各行，保留表格的列及其显示状态，行数为固定行数加数据行数
        /// </summary>
        public DataTable GridDataSource
        {
            get { return this._GridDataSource; }
            set
            {
                this._GridDataSource = value;
                // Cutting back to the fixed rows first drops all old data rows, so setting null
                // leaves only the header rows.
                this.Rows.Count = this.Rows.Fixed;
                if (value == null) return;
                // Example: one fixed row and a 3-row table give 4 grid rows, with the data in rows
                // 1 to 3.
                this.Rows.Count = this.Rows.Fixed + value.Rows.Count;
                // Columns are neither created nor changed here. Grid columns with no matching data
                // column stay empty, data columns with no grid column are ignored, and hidden
                // columns stay hidden. Values are copied as they are, DBNull included.
                for (int c = 0; c < this.Cols.Count; c++)
                {
                    if (!value.Columns.Contains(this.Cols[c].Name)) continue;
                    for (int r = 0; r < value.Rows.Count; r++)
                        this[this.Rows.Fixed + r, c] = value.Rows[r][this.Cols[c].Name];
                }
            }
        }
        /// <summary>列定义</summary>
        public DataTable Colmns { get; set; }
        /// <summary>允许复制</summary>
        public bool CopyOperation { get; set; }
        /// <summary>数据行数</summary>
        public int DataRows { get; set; }
        /// <summary>数据表名称</summary>
        public string DataTableName { get; set; }
        /// <summary>固定行行高</summary>
        public int FixedRowHeigth { get; set; }
        /// <summary>表格外观编码</summary>
        public string GridStylesCode { get; set; }
        /// <summary>操作状态</summary>
        public int OperationState { get; set; }
        /// <summary>允许打印</summary>
        public bool Print { get; set; }
        /// <summary>参照数据操作</summary>
        public bool ReferenceDataOperation { get; set; }
        /// <summary>允许恢复</summary>
        public bool Resume { get; set; }
        /// <summary>返回数据</summary>
        public bool ReturnData { get; set; }
        /// <summary>行高</summary>
        public int RowHeigth { get; set; }
        /// <summary>选择列名称</summary>
        public string SelectColumnName { get; set; }
        /// <summary>显示删除</summary>
        public bool ShowDelete { get; set; }
        /// <summary>显示错误信息</summary>
        public bool ShowErrMessage { get; set; }
        /// <summary>显示固定行录入</summary>
        public bool ShowFixedRowInput { get; set; }
        /// <summary>显示插入</summary>
        public bool ShowInsert { get; set; }
        /// <summary>显示选择列</summary>
        public bool ShowSelectColumn { get; set; }
        /// <summary>显示合计表格</summary>
        public bool ShowSumGrid { get; set; }
        /// <summary>外观数据</summary>
        public DataTable StylesData { get; set; }
        /// <summary>外观数据列</summary>
        public DataTable StylesDataColmns { get; set; }
        /// <summary>外观数据集</summary>
        public DataSet StylesDatas { get; set; }
        /// <summary>合计表格背景色</summary>
        public Color SumGridBackColor { get; set; }
        /// <summary>合计标签</summary>
        public string SumLabel { get; set; }
    }
}
