// 替身：代替 ComponentOne 的 C1.Win.C1FlexGrid 表格控件（此处无法获得），只有本项目调用的成员。
// 自己绘制标题行与单元格，隐藏的列不画，内容超出时滚动。
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// 单元格合并方式
    /// </summary>
    public enum AllowMergingEnum { None, Spill }

    /// <summary>
    /// 排序方式
    /// </summary>
    public enum AllowSortingEnum { None }

    /// <summary>
    /// 按键动作
    /// </summary>
    public enum KeyActionEnum { None }

    /// <summary>
    /// 单元格样式集合，保存样式定义文本
    /// </summary>
    public class CellStyleCollection
    {
        public CellStyleCollection(string StylesDefinition)
        {
            this.Definition = StylesDefinition;
        }
        /// <summary>
        /// 样式定义文本
        /// </summary>
        public string Definition;
    }

    /// <summary>
    /// 表格列
    /// </summary>
    public class Column
    {
        internal C1FlexGrid Grid;
        private bool _Visible = true;
        /// <summary>
        /// 列名，与数据列名相同
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 标题
        /// </summary>
        public string Caption = string.Empty;
        /// <summary>
        /// 列宽
        /// </summary>
        public int Width = 75;
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible
        {
            get { return this._Visible; }
            set { this._Visible = value; this.Grid.UpdateExtent(); }
        }
    }

    /// <summary>
    /// 列集合
    /// </summary>
    public class ColumnCollection
    {
        internal C1FlexGrid Grid;
        internal ArrayList List = new ArrayList();
        /// <summary>
        /// 列数
        /// </summary>
        public int Count
        {
            get { return this.List.Count; }
            set
            {
                while (this.List.Count > value) this.List.RemoveAt(this.List.Count - 1);
                while (this.List.Count < value)
                {
                    Column col = new Column();
                    col.Grid = this.Grid;
                    this.List.Add(col);
                }
                this.Grid.UpdateExtent();
            }
        }
        public Column this[int index]
        {
            get { return (Column)this.List[index]; }
        }
        /// <summary>
        /// 按列名取列，没有时为 null
        /// </summary>
        public Column this[string name]
        {
            get
            {
                foreach (Column col in this.List)
                    if (col.Name == name) return col;
                return null;
            }
        }
    }

    /// <summary>
    /// 行集合，每行是按列序号存放的单元格值
    /// </summary>
    public class RowCollection
    {
        internal C1FlexGrid Grid;
        internal ArrayList List = new ArrayList();
        /// <summary>
        /// 固定（标题）行数
        /// </summary>
        public int Fixed = 1;
        /// <summary>
        /// 行数，减少时删去末尾的行，增加时添加空行
        /// </summary>
        public int Count
        {
            get { return this.List.Count; }
            set
            {
                while (this.List.Count > value) this.List.RemoveAt(this.List.Count - 1);
                while (this.List.Count < value) this.List.Add(new Hashtable());
                this.Grid.UpdateExtent();
            }
        }
    }

    /// <summary>
    /// 表格控件
    /// </summary>
    public class C1FlexGrid : ScrollableControl, ISupportInitialize
    {
        private RowCollection _Rows = new RowCollection();
        private ColumnCollection _Cols = new ColumnCollection();

        public C1FlexGrid()
        {
            this._Rows.Grid = this;
            this._Cols.Grid = this;
            this.AutoScroll = true;
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// AllowMerging, AllowSorting and KeyActionEnter are only stored in this stub. Nothing here
        /// merges cells, sorts rows or acts on Enter, unlike C1FlexGrid, which applies these
        /// settings.
        /// </summary>
        public AllowMergingEnum AllowMerging { get; set; }
        public AllowSortingEnum AllowSorting { get; set; }
        public Image CellButtonImage { get; set; }
        /// <summary>
        /// ColumnInfo is only stored in this stub; C1FlexGrid applies the column layout the string
        /// describes.
        /// </summary>
        public string ColumnInfo { get; set; }
        public KeyActionEnum KeyActionEnter { get; set; }
        public CellStyleCollection Styles { get; set; }
        /// <summary>
        /// 当前行
        /// </summary>
        public int Row { get; set; }
        public RowCollection Rows
        {
            get { return this._Rows; }
        }
        /// <summary>
        /// This stub has no fixed columns, so every column holds data. C1FlexGrid by default has
        /// one fixed column on the left.
        /// </summary>
        public ColumnCollection Cols
        {
            get { return this._Cols; }
        }
        /// <summary>
        /// 单元格的值
        /// </summary>
        public object this[int row, int col]
        {
            get { return ((Hashtable)this._Rows.List[row])[col]; }
            set { ((Hashtable)this._Rows.List[row])[col] = value; this.Invalidate(); }
        }
        /// <summary>
        /// 行高
        /// </summary>
        private int RowHeight
        {
            get { return this.Font.Height + 8; }
        }
        /// <summary>
        /// 按可见列的宽度与行数设定滚动范围
        /// </summary>
        internal void UpdateExtent()
        {
            int width = 0;
            foreach (Column col in this._Cols.List)
                if (col.Visible) width += col.Width;
            this.AutoScrollMinSize = new Size(width, this._Rows.Count * this.RowHeight);
            this.Invalidate();
        }
        /// <summary>
        /// 由下往上画各行，固定行最后画在顶部，不随垂直滚动
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int r = this._Rows.Count - 1; r >= 0; r--)
            {
                bool isFixed = r < this._Rows.Fixed;
                int x = this.AutoScrollPosition.X;
                int y = r * this.RowHeight + (isFixed ? 0 : this.AutoScrollPosition.Y);
                for (int c = 0; c < this._Cols.Count; c++)
                {
                    Column col = this._Cols[c];
                    if (!col.Visible) continue;
                    Rectangle cell = new Rectangle(x, y, col.Width, this.RowHeight);
                    e.Graphics.FillRectangle(isFixed ? SystemBrushes.Control : SystemBrushes.Window, cell);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, cell);
                    string text = isFixed ? col.Caption : Convert.ToString(this[r, c]);
                    TextRenderer.DrawText(e.Graphics, text, this.Font, cell, this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += col.Width;
                }
            }
        }
        /// <summary>
        /// 点击时取得焦点
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            base.OnMouseDown(e);
        }
        public void BeginInit()
        {
        }
        public void EndInit()
        {
        }
    }
}
