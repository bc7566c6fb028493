/*
 * A query-condition dialog whose OK button, once the inherited condition-building step succeeds,
 * copies the trimmed text of the input controls named ReportName, KjYearPeriod and ReportType into
 * three public string properties and closes the form. The caller reads these properties after the
 * dialog closes. The other button restores the inputs' defaults. If the form closes any other way,
 * the properties keep their prior values, which start as empty strings.
 */
using System;
using System.ComponentModel;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl.InputText;
using ZENLEREX.Win.UserControl.XPButton;

namespace ZENLEREX.Client.UR
{
    /// <summary>
    /// UR_ReportCombineQC 的摘要说明。
    /// </summary>
    public class UR_ReportCombineQC : FrmQueryConditionInput
    {
        /// <summary>
        /// 输出参数，报表名称
        /// </summary>
        [ Category("新增"),
         Description("报表名称")]
        public string ReportName
        {
            // Reading before a successful OK returns string.Empty rather than null, because the
            // backing field is initialised that way.
            get
            {
                return this._ReportName;
            }
            set
            {
                this._ReportName = value;
            }
        }
        /// <summary>
        /// 输出参数，报表期间
        /// </summary>
        [ Category("新增"),
         Description("会计期间")]
        public string KjYearPeriod
        {
            get
            {
                return this._KjYearPeriod;
            }
            set
            {
                this._KjYearPeriod = value;
            }
        }

        /// <summary>
        /// 输出参数，报表形式
        /// </summary>
        [ Category("新增"),
         Description("报表形式")]
        public string ReportType
        {
            get
            {
                return this._ReportType;
            }
            set
            {
                this._ReportType = value;
            }
        }
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// 报表名称
        /// </summary>
        private string _ReportName = string.Empty;
        /// <summary>
        /// 报表期间
        /// </summary>
        private string _KjYearPeriod = string.Empty;
        /// <summary>
        /// 报表形式
        /// </summary>
        private string _ReportType = string.Empty;

        /// <summary>
        /// InitializeComponent is what subscribes both click handlers, so removing it leaves the
        /// buttons inert.
        /// </summary>
        public UR_ReportCombineQC()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base Dispose at the end runs whether or not there is a container to release.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.OkButton.Visible = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // DefaultButton
            // 
            this.DefaultButton.Visible = true;
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            // 
            // UR_ReportCombineQC
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(346, 229);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.OkButton,
                                                                          this.DefaultButton});
            this.InputControlsStylesCode = "UR_ReportCombineQC";
            this.Name = "UR_ReportCombineQC";
            this.ResumeLayout(false);

        }

        #endregion
        #region 事件

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            //输入控件重置默认设置
            this.InputControlResume();

        }

        /// <summary>
        /// The outputs are assigned only when CreateQueryConditionString returns true; on false the
        /// dialog stays open and the properties are left unchanged.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            //获得输出参数
            if (this.CreateQueryConditionString())
            {
                // Surrounding whitespace is dropped, so an input of " A " is stored as "A".
                this.ReportName = this.FindControl("ReportName").Text.Trim();
                this.KjYearPeriod = this.FindControl("KjYearPeriod").Text.Trim();
                this.ReportType = this.FindControl("ReportType").Text.Trim();
                // Closing comes last, so all three properties are already set when the caller
                // resumes.
                this.Close();
            }
        }


        #endregion





    }
}
