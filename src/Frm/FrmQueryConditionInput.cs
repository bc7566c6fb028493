/*
 * Dialog for entering query conditions. Setting InputControlsStylesCode creates one input per
 * Input style row and fills each with its default value. CreateQueryConditionString checks the
 * required inputs and packs the trimmed texts into a QueryCondition table of Name/Value rows,
 * which callers then read from QueryCondition.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl.InputText;
using ZENLEREX.Win.UserControl.XPButton;

namespace ZENLEREX.Win.Frm
{
    /// <summary>
    /// 查询条件录入窗口：输入控件按外观编码创建，确定后生成查询条件
    /// </summary>
    public class FrmQueryConditionInput : Form
    {
        /// <summary>
        /// 确定按钮
        /// </summary>
        protected XPButton OkButton = new XPButton();
        /// <summary>
        /// 默认按钮
        /// </summary>
        protected XPButton DefaultButton = new XPButton();
        /// <summary>
        /// While this is empty, Read matches no rows: InputControlResume does nothing, and
        /// CreateQueryConditionString returns true with an empty table.
        /// </summary>
        private string _InputControlsStylesCode = string.Empty;
        /// <summary>
        /// Replaced only by a successful CreateQueryConditionString and null until then.
        /// </summary>
        private DataSet _QueryCondition;

        public FrmQueryConditionInput()
        {
            this.ClientSize = new Size(346, 229);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "查询条件";
            this.OkButton.Text = "确定";
            this.OkButton.Name = "OkButton";
            this.OkButton.SetBounds(160, 190, 75, 26);
            this.DefaultButton.Text = "默认";
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.SetBounds(250, 190, 75, 26);
            // The chained assignment gives both buttons the same bottom-right anchor.
            this.OkButton.Anchor = this.DefaultButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        }
        /// <summary>
        /// 输入控件外观编码，设置时创建输入控件并填入默认值
        /// </summary>
        public string InputControlsStylesCode
        {
            get { return this._InputControlsStylesCode; }
            set
            {
                this._InputControlsStylesCode = value;
                // The inputs must exist before InputControlResume runs, because it looks each of
                // them up by name.
                InputControlsStyles.CreateInputControls(value, this);
                this.InputControlResume();
            }
        }
        /// <summary>
        /// 查询条件，确定之前为 null
        /// </summary>
        public DataSet QueryCondition
        {
            get { return this._QueryCondition; }
        }
        /// <summary>
        /// 输入控件恢复默认值
        /// </summary>
        public void InputControlResume()
        {
            // Each Input row names its control. A Name with no matching control gives null here
            // and throws on .Text.
            foreach (DataRow row in InputControlsStyles.Read(this.InputControlsStylesCode, "Input"))
                this.FindControl(row["Name"].ToString()).Text = row["DefaultValue"].ToString();
        }
        /// <summary>
        /// 生成查询条件：必填项为空时提示并返回 false；否则 QueryCondition 为 Name/Value 行的 QueryCondition 表
        /// </summary>
        public bool CreateQueryConditionString()
        {
            // The table is built anew on each call. When a check fails, QueryCondition keeps its
            // earlier value.
            DataTable table = new DataTable("QueryCondition");
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            foreach (DataRow row in InputControlsStyles.Read(this.InputControlsStylesCode, "Input"))
            {
                Control input = this.FindControl(row["Name"].ToString());
                // Required is compared as the text "1", and any other value means optional. An
                // input that holds only spaces counts as empty.
                if (row["Required"].ToString() == "1" && input.Text.Trim() == "")
                {
                    MessageWindow.Show(row["Caption"] + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Checking stops at the first empty required input, in style-row order, and
                    // the focus moves to that input.
                    input.Focus();
                    return false;
                }
                // Values are stored trimmed, so " abc " becomes "abc".
                table.Rows.Add(row["Name"], input.Text.Trim());
            }
            // A new DataSet is created each time, so a DataSet read earlier from QueryCondition is
            // not changed.
            this._QueryCondition = new DataSet();
            this._QueryCondition.Tables.Add(table);
            return true;
        }
        /// <summary>
        /// 按名称查找本窗口上的控件
        /// </summary>
        public Control FindControl(string Name)
        {
            // Searches nested containers too and returns the first match, or null when there is
            // none.
            return CommonFunction.FindControl(this, Name);
        }
    }
}
