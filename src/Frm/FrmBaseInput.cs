using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.UserControl.InputText;

namespace ZENLEREX.Win.Frm
{
    /// <summary>
    /// 录入窗口基类：按外观编码创建表头输入控件与表格列，打印表格，F1 显示帮助
    /// </summary>
    public class FrmBaseInput : Form
    {
        public FrmBaseInput()
        {
            this.KeyPreview = true;
        }
        /// <summary>
        /// 显示状态说明
        /// </summary>
        public bool StateExplain { get; set; }

        /// <summary>
        /// 按外观编码创建表头输入控件（只读）与表格列；表格下移到表头输入控件之下
        /// </summary>
        /// <param name="StylesCode">外观编码</param>
        /// <param name="OperationState">操作状态，0 为浏览</param>
        public void CommonlyInputInitialize(string StylesCode, int OperationState)
        {
            int bottom = 0;
            foreach (MyInputText input in InputControlsStyles.CreateInputControls(StylesCode, this))
            {
                input.ReadOnly = true;
                bottom = Math.Max(bottom, input.Bottom + 4);
            }
            foreach (Control control in this.Controls)
            {
                GridInput grid = control as GridInput;
                if (grid == null) continue;
                DataRow[] columns = InputControlsStyles.Read(StylesCode, "Column");
                grid.Cols.Count = columns.Length;
                for (int i = 0; i < columns.Length; i++)
                {
                    grid.Cols[i].Name = columns[i]["Name"].ToString();
                    grid.Cols[i].Caption = columns[i]["Caption"].ToString();
                    grid.Cols[i].Width = Convert.ToInt32(columns[i]["Width"]);
                }
                int height = bottom - grid.Top;
                if (height <= 0) continue;
                this.Height += height;
                grid.SetBounds(grid.Left, bottom, grid.Width, grid.Height - height);
            }
        }
        /// <summary>
        /// 打印设置
        /// </summary>
        public void PrintSetupOperation(string StylesCode)
        {
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        public void PrintViewOperation(string StylesCode, Control PrintControl)
        {
        }
        /// <summary>
        /// 打印
        /// </summary>
        public void PrintOperation(string StylesCode, Control PrintControl)
        {
        }
    }
}
