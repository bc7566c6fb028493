/*
 * Loads a combined report from the web service into a grid and lets the user recompute, save,
 * check and uncheck it. On Load the form sets its server object codes, runs the base input
 * initialization, fills the preparer fields with the current user and opens the query dialog once.
 * The dialog's condition DataSet and report type are kept in fields, and every server request
 * sends the dialog's condition rows as a table named "QueryCondition". Save adds preparer rows to
 * that table and check adds checker rows. The Checker text field holds the check state, and
 * ToolStateData turns it into enabled toolbar buttons after load, query, check and uncheck. When a
 * call fails, the first Message of the returned "Exception" table is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using System.Data;

namespace ZENLEREX.Client.UR
{
    /// <summary>
    /// Input form built on FrmBaseInput; the grid, the toolbar and the named maker, checker and
    /// report fields are the state its operations read and write.
    /// </summary>
    public class UR_ReportCombineList : ZENLEREX.Win.Frm.FrmBaseInput
    {
        private Panel panel1;
        public System.Windows.Forms.ToolBar toolBarBase;
        private System.Windows.Forms.ToolBarButton PrintSetButton;
        private System.Windows.Forms.ToolBarButton PrintButton;
        private System.Windows.Forms.ToolBarButton PrintViewButton;
        private System.Windows.Forms.ToolBarButton toolBarButton;
        public System.Windows.Forms.ImageList imageListBase;
        private System.Windows.Forms.ToolBarButton DelButton;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private ZENLEREX.Win.UserControl.GridInput gridInputAddRow;
        private System.Windows.Forms.ToolBarButton QueryButton;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton SaveButton;
        private System.Windows.Forms.ToolBarButton ComputeButton;
        private System.Windows.Forms.ToolBarButton CheckButton;
        private System.Windows.Forms.ToolBarButton AbandonCheckButton;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.ComponentModel.IContainer components = null;

        #region   变量类
        /// <summary>
        /// Guards the automatic query dialog in Load so that it opens at most once for this
        /// instance; the constructor sets it to false.
        /// </summary>
        private bool bPopFlag = false;
        /// <summary>
        /// Condition DataSet from the query dialog; the code expects a "QueryCondition" table with
        /// Name and Value columns. It is null until a dialog returns a condition, and save,
        /// recompute, check and uncheck return early while it is null.
        /// </summary>
        private System.Data.DataSet _QueryCondition;
        /// <summary>
        /// Set from the query dialog. "01" shows the Sdata and CCData columns, "02" shows CData,
        /// YData, LastCData and LastYData, and any other value leaves column visibility as it was.
        /// </summary>
        private string ReportType = string.Empty;
        private string _InputControlsStylesCode = string.Empty;
        private string _QueryConditionCode = string.Empty;
        private string _QueryConditionName = string.Empty;
        private string _QueryConditionCodeText = string.Empty;
        private string _QueryConditionNameText = string.Empty;
        /// <summary>
        /// Object code that QueryOperation passes to CreatInDataSet; Load sets it.
        /// </summary>
        private string _ServerQueryOperationObjectCode = string.Empty;
        /// <summary>
        /// Object code that SaveOperation passes to CreatInDataSet; Load sets it.
        /// </summary>
        private string _ServerInsertOperationObjectCode = string.Empty;
        private string _ServerUpdateOperationObjectCode = string.Empty;
        private string _ServerDelOperationObjectCode = string.Empty;
        private string _OperationColumnID = string.Empty;
        #endregion
        public UR_ReportCombineList()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Set again after the designer code, so the first Load always opens the query dialog.
            this.bPopFlag = false;
        }

        /// <summary>
        /// Standard designer dispose; components holds the image list created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. Each button's Tag string is the key that toolBarBase_ButtonClick and
        /// SecurityOperation switch on, so renaming a Tag cuts the button off from its action and
        /// its permission check. Check and uncheck start hidden and disabled, and delete starts
        /// hidden. Separators have no Tag.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UR_ReportCombineList));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarBase = new System.Windows.Forms.ToolBar();
            this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
            this.PrintButton = new System.Windows.Forms.ToolBarButton();
            this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.DelButton = new System.Windows.Forms.ToolBarButton();
            this.ComputeButton = new System.Windows.Forms.ToolBarButton();
            this.SaveButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.QueryButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.CheckButton = new System.Windows.Forms.ToolBarButton();
            this.AbandonCheckButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.imageListBase = new System.Windows.Forms.ImageList(this.components);
            this.gridInputAddRow = new ZENLEREX.Win.UserControl.GridInput();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).BeginInit();
            this.SuspendLayout();
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBarBase);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 42);
            this.panel1.TabIndex = 13;
            this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.PrintSetButton,
            this.PrintButton,
            this.PrintViewButton,
            this.toolBarButton,
            this.DelButton,
            this.ComputeButton,
            this.SaveButton,
            this.toolBarButton1,
            this.QueryButton,
            this.toolBarButton3,
            this.CheckButton,
            this.AbandonCheckButton,
            this.toolBarButton2,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
            this.toolBarBase.Divider = false;
            this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBarBase.DropDownArrows = true;
            this.toolBarBase.ImageList = this.imageListBase;
            this.toolBarBase.Location = new System.Drawing.Point(10, 1);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ShowToolTips = true;
            this.toolBarBase.Size = new System.Drawing.Size(657, 43);
            this.toolBarBase.TabIndex = 13;
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            this.PrintSetButton.ImageIndex = 1;
            this.PrintSetButton.Tag = "PrintSetButton";
            this.PrintSetButton.Text = "设置";
            this.PrintSetButton.ToolTipText = "打印设置";
            this.PrintButton.ImageIndex = 0;
            this.PrintButton.Tag = "PrintButton";
            this.PrintButton.Text = "打印";
            this.PrintButton.ToolTipText = "打印当前表格内容(Ctrl+P)";
            this.PrintViewButton.ImageIndex = 2;
            this.PrintViewButton.Tag = "PrintViewButton";
            this.PrintViewButton.Text = "预览";
            this.PrintViewButton.ToolTipText = "打印预览";
            this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.DelButton.ImageIndex = 5;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删行";
            this.DelButton.Visible = false;
            this.ComputeButton.ImageIndex = 13;
            this.ComputeButton.Tag = "ComputeButton";
            this.ComputeButton.Text = "重算";
            this.SaveButton.ImageIndex = 12;
            this.SaveButton.Tag = "SaveButton";
            this.SaveButton.Text = "保存";
            this.SaveButton.ToolTipText = "保存数据(F6)";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.QueryButton.ImageIndex = 11;
            this.QueryButton.Tag = "QueryButton";
            this.QueryButton.Text = "查询";
            this.QueryButton.ToolTipText = "录入查询条件(Ctrl+F)";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton3.Visible = false;
            this.CheckButton.Enabled = false;
            this.CheckButton.ImageIndex = 14;
            this.CheckButton.Tag = "CheckButton";
            this.CheckButton.Text = "审核";
            this.CheckButton.Visible = false;
            this.AbandonCheckButton.Enabled = false;
            this.AbandonCheckButton.ImageIndex = 15;
            this.AbandonCheckButton.Tag = "AbandonCheckButton";
            this.AbandonCheckButton.Text = "弃审";
            this.AbandonCheckButton.Visible = false;
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.SysHelpButton.ImageIndex = 9;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            this.ExitButton.ImageIndex = 10;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
            this.gridInputAddRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
            this.gridInputAddRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridInputAddRow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridInputAddRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridInputAddRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputAddRow.CellButtonImage")));
            this.gridInputAddRow.Colmns = null;
            this.gridInputAddRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
            this.gridInputAddRow.CopyOperation = false;
            this.gridInputAddRow.DataRows = 8;
            this.gridInputAddRow.DataTableName = "";
            this.gridInputAddRow.FixedRowHeigth = 21;
            this.gridInputAddRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridInputAddRow.GridDataSource = null;
            this.gridInputAddRow.GridStylesCode = "";
            this.gridInputAddRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.gridInputAddRow.Location = new System.Drawing.Point(0, 44);
            this.gridInputAddRow.Name = "gridInputAddRow";
            this.gridInputAddRow.OperationState = 0;
            this.gridInputAddRow.Print = false;
            this.gridInputAddRow.ReferenceDataOperation = false;
            this.gridInputAddRow.Resume = true;
            this.gridInputAddRow.ReturnData = true;
            this.gridInputAddRow.RowHeigth = 21;
            this.gridInputAddRow.Rows.Count = 9;
            this.gridInputAddRow.SelectColumnName = "";
            this.gridInputAddRow.ShowDelete = false;
            this.gridInputAddRow.ShowErrMessage = false;
            this.gridInputAddRow.ShowFixedRowInput = false;
            this.gridInputAddRow.ShowInsert = false;
            this.gridInputAddRow.ShowSelectColumn = false;
            this.gridInputAddRow.ShowSumGrid = false;
            this.gridInputAddRow.Size = new System.Drawing.Size(656, 388);
            this.gridInputAddRow.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHigh" +
                "light{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;" +
                "ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspac" +
                "e;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:Whit" +
                "e;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:C" +
                "ontrolDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:" +
                "White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackCo" +
                "lor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeC" +
                "olor:White;}\t");
            this.gridInputAddRow.StylesData = null;
            this.gridInputAddRow.StylesDataColmns = null;
            this.gridInputAddRow.StylesDatas = null;
            this.gridInputAddRow.SumGridBackColor = System.Drawing.Color.Empty;
            this.gridInputAddRow.SumLabel = "";
            this.gridInputAddRow.TabIndex = 16;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(656, 429);
            this.Controls.Add(this.gridInputAddRow);
            this.Controls.Add(this.panel1);
            this.Name = "UR_ReportCombineList";
            this.StateExplain = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UR_ReportCombineList_KeyDown);
            this.Load += new System.EventHandler(this.UR_ReportCombineList_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).EndInit();
            this.ResumeLayout(false);
        }

        #region  属性
        /// <summary>
        /// 表控件组外观编码
        /// </summary>
        [Category("新增"), Description("控件组外观编码")]
        public string InputControlsStylesCode
        {
            get { return this._InputControlsStylesCode; }
            set { this._InputControlsStylesCode = value; }
        }
        /// <summary>
        /// 表的唯一ID标识,要求网格列ID与表中ID名称相同
        /// </summary>
        [Category("新增"), Description("操作表唯一ID标识,要求网格列ID与表中ID名称相同")]
        public string OperationColumnID
        {
            get { return this._OperationColumnID; }
            set { this._OperationColumnID = value; }
        }
        /// <summary>
        /// 查询条件代码
        /// </summary>
        [Category("新增"), Description("查询条件代码")]
        public string QueryConditionCode
        {
            get { return this._QueryConditionCode; }
            set { this._QueryConditionCode = value; }
        }
        /// <summary>
        /// 查询条件名称
        /// </summary>
        [Category("新增"), Description("查询条件名称")]
        public string QueryConditionName
        {
            get { return this._QueryConditionName; }
            set { this._QueryConditionName = value; }
        }
        /// <summary>
        /// 查询条件代码内容
        /// </summary>
        [Category("新增"), Description("查询条件代码内容")]
        public string QueryConditionCodeText
        {
            get { return this._QueryConditionCodeText; }
            set { this._QueryConditionCodeText = value; }
        }
        /// <summary>
        /// 查询条件名称内容
        /// </summary>
        [Category("新增"), Description("查询条件名称内容")]
        public string QueryConditionNameText
        {
            get { return this._QueryConditionNameText; }
            set { this._QueryConditionNameText = value; }
        }
        /// <summary>
        /// Server端进行查询操作的对象代码
        /// </summary>
        [Category("新增"), Description("Server端进行查询操作的对象代码")]
        public string ServerQueryOperationObjectCode
        {
            get { return this._ServerQueryOperationObjectCode; }
            set { this._ServerQueryOperationObjectCode = value; }
        }
        /// <summary>
        /// Server端进行插入操作的对象代码
        /// </summary>
        [Category("新增"), Description("Server端进行插入操作的对象代码")]
        public string ServerInsertOperationObjectCode
        {
            get { return this._ServerInsertOperationObjectCode; }
            set { this._ServerInsertOperationObjectCode = value; }
        }
        /// <summary>
        /// Server端进行修改操作的对象代码
        /// </summary>
        [Category("新增"), Description("Server端进行修改操作的对象代码")]
        public string ServerUpdateOperationObjectCode
        {
            get { return this._ServerUpdateOperationObjectCode; }
            set { this._ServerUpdateOperationObjectCode = value; }
        }
        /// <summary>
        /// Server端进行删除操作的对象代码
        /// </summary>
        [Category("新增"), Description("Server端进行删除操作的对象代码")]
        public string ServerDelOperationObjectCode
        {
            get { return this._ServerDelOperationObjectCode; }
            set { this._ServerDelOperationObjectCode = value; }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        [Category("新增"), Description("查询条件")]
        public System.Data.DataSet ServerQueryCondition
        {
            // Holds the dialog's DataSet as given. Check and uncheck copy its table before adding
            // rows, so the stored condition stays as the dialog made it.
            get { return this._QueryCondition; }
            set { this._QueryCondition = value; }
        }
        #endregion
        /// <summary>
        /// Order matters: the object codes and styles code are set before anything reads them.
        /// SetMake puts the current user in as preparer by default. The dialog then may load a
        /// report. Last, ToolStateData sets the buttons from whatever Checker now holds.
        /// </summary>
        private void UR_ReportCombineList_Load(object sender, System.EventArgs e)
        {
            //变量赋值

            ServerQueryOperationObjectCode = "UR_ReportCombineList_Query";
            ServerInsertOperationObjectCode = "UR_ReportCombineList_Insert";
            InputControlsStylesCode = "UR_ReportCombineList";
            // Passes the styles code set just above; the print operations later use the same code.
            CommonlyInputInitialize(InputControlsStylesCode, 0);
            SetMake();

            if (!this.bPopFlag)
            {
                this.bPopFlag = true;
                // If the dialog returns no condition, nothing is loaded and the grid stays at its
                // designer rows.
                this.QueryButtonOperation(true);
            }
            ToolStateData();
        }




        /// <summary>
        /// Builds a request for the query object code, copies the stored condition into it and
        /// executes it. On success it shows the columns for the report type, binds the returned
        /// table and, when that table has rows, fills the preparer and checker fields from its
        /// first row before resetting the toolbar.
        /// </summary>
        public void QueryOperation()
        {
            ZENLEREX.Win.Common.AccessDataSet Access = new ZENLEREX.Win.Common.AccessDataSet();
            System.Data.DataSet SubmitData = Access.CreatInDataSet(this.ServerQueryOperationObjectCode);
            System.Data.DataSet ReturnData = new System.Data.DataSet();

            // A fresh table is built because a DataTable can belong to only one DataSet, and the
            // dialog's table already belongs to ServerQueryCondition.
            System.Data.DataTable QueryCondition = new System.Data.DataTable("QueryCondition");
            QueryCondition.Columns.Add("Name");
            QueryCondition.Columns.Add("Value");

            // Each condition row becomes one row of strings; for example a DBNull Value is copied
            // as the empty string.
            for (int i = 0; i < this.ServerQueryCondition.Tables["QueryCondition"].Rows.Count; i++)
            {
                System.Data.DataRow row = QueryCondition.NewRow();
                row["Name"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Name"].ToString();
                row["Value"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Value"].ToString();

                QueryCondition.Rows.Add(row);
            }

            SubmitData.Tables.Add(QueryCondition);


            // Execute reports success as a bool and fills ReturnData by reference. On failure,
            // ReturnData is read for an "Exception" table.
            if (StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {

                // Column visibility is set before binding, so the columns named here must exist in
                // the grid's column layout.
                switch (this.ReportType)
                {
                    case("01"):
                        //合并资产负债表
                        gridInputAddRow.Cols["Sdata"].Visible = true;
                        gridInputAddRow.Cols["CCData"].Visible = true;
                        gridInputAddRow.Cols["CData"].Visible = false;
                        gridInputAddRow.Cols["YData"].Visible = false;
                        gridInputAddRow.Cols["LastCData"].Visible = false;
                        gridInputAddRow.Cols["LastYData"].Visible = false;
                        break;
                    case("02"):
                        gridInputAddRow.Cols["Sdata"].Visible = false;
                        gridInputAddRow.Cols["CCData"].Visible = false;
                        gridInputAddRow.Cols["CData"].Visible = true;
                        gridInputAddRow.Cols["YData"].Visible = true;
                        gridInputAddRow.Cols["LastCData"].Visible = true;
                        gridInputAddRow.Cols["LastYData"].Visible = true;
                        break;
                    default:
                        break;
                }

                // Binding happens before the row check, so an empty result still replaces the
                // previous report's rows. The preparer and checker fields and the toolbar state
                // are then left as they were.
                gridInputAddRow.GridDataSource = ReturnData.Tables["ReturnTable"];
                if (ReturnData.Tables["ReturnTable"].Rows.Count <= 0) return;
                // The server can send the text "null" for an empty field, so it counts as empty.
                // A report with no stored preparer shows the current user, as at start, and one
                // with no approver clears the approver fields, so nothing of the previous report
                // stays.
                if (ReturnData.Tables["ReturnTable"].Rows[0]["Maker"].ToString().Trim() != "null" && ReturnData.Tables["ReturnTable"].Rows[0]["Maker"].ToString().Trim() != "")
                {
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Maker")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["Maker"].ToString().Trim();
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "MakerName")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["MakerName"].ToString().Trim();
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "MakeDate")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["MakeDate"].ToString().Trim();
                }
                else
                    SetMake();
                // Only row 0 is read, so the first returned row alone decides the checker fields
                // and, through ToolStateData, the check state.
                if (ReturnData.Tables["ReturnTable"].Rows[0]["Checker"].ToString().Trim() != "null" && ReturnData.Tables["ReturnTable"].Rows[0]["Checker"].ToString().Trim() != "")
                {
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Checker")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["Checker"].ToString().Trim();
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckerName")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["CheckerName"].ToString().Trim();
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckDate")).TextBoxText = ReturnData.Tables["ReturnTable"].Rows[0]["CheckDate"].ToString().Trim();
                }
                else
                {
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Checker")).TextBoxText = "";
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckerName")).TextBoxText = "";
                    ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckDate")).TextBoxText = "";
                }
                // Runs after the checker fields are written, so a checked report comes up with
                // save and recompute disabled.
                this.ToolStateData();
            }
            else
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Separators carry no Tag and are ignored. Every other click passes the permission check
        /// for its Tag first, and only then is dispatched on the same Tag string.
        /// </summary>
        private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button.Tag == null) return;
            if (!SecurityOperation(sender, e.Button.Tag.ToString())) return;
            switch (e.Button.Tag.ToString())
            {
                case "PrintSetButton":
                    PrintSetButtonOperation();
                    break;
                case "PrintViewButton":
                    PrintViewButtonOperation();
                    break;
                case "PrintButton":
                    PrintButtonOperation();
                    break;
                case "SaveButton":
                    SaveOperation();
                    break;
                case "QueryButton":
                    QueryButtonOperation(true);
                    break;
                case "SysHelpButton":
                    // Sends F1 to the focused control, so help opens as if the key had been
                    // pressed.
                    SendKeys.Send("{F1}");
                    break;
                case "ExitButton":
                    this.gridInputAddRow.Row = 0;
                    this.Close();
                    break;
                case "ComputeButton":
                    ComputeOperation();
                    break;
                case "CheckButton":
                    CheckButtonOperation();
                    break;
                case "AbandonCheckButton":
                    AbandonCheckButtonOperation();
                    break;
            }
        }

        /// <summary>
        /// With bShowDialog false nothing happens. With true it opens the condition dialog modally
        /// and, only if the dialog yields a condition, stores it, copies the report name and period
        /// into the form's named fields and runs the query.
        /// </summary>
        private void QueryButtonOperation(bool bShowDialog)
        {
            if (bShowDialog)
            {
                UR_ReportCombineQC QC = new UR_ReportCombineQC();
                QC.ShowDialog();
                // A null condition means the dialog gave none, so the previous condition, report
                // type and grid contents stay.
                if (QC.QueryCondition != null)
                {
                    this.ServerQueryCondition = QC.QueryCondition;
                    CommonFunction.FindControl(this, "ReportName").Text = QC.ReportName;
                    CommonFunction.FindControl(this, "KjYearPeriod").Text = QC.KjYearPeriod;
                    // Stored before QueryOperation because its column switch reads ReportType.
                    this.ReportType = QC.ReportType;
                    QueryOperation();
                }
            }
        }
        /// <summary>
        /// Returns silently when the grid has only fixed rows or no condition is stored. Only the
        /// condition rows plus the preparer rows are sent; no grid cells are put in the request.
        /// </summary>
        private void SaveOperation()
        {
            // Rows.Count equal to Rows.Fixed means no data rows, for example after a query that
            // returned an empty table.
            if (this.gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed) return;
            if (this.ServerQueryCondition == null) return;
            AccessDataSet Access = new AccessDataSet();
            System.Data.DataSet SubmitData = Access.CreatInDataSet(this.ServerInsertOperationObjectCode);
            System.Data.DataSet ReturnData = new System.Data.DataSet();

            System.Data.DataTable QueryCondition = new System.Data.DataTable("QueryCondition");
            QueryCondition.Columns.Add("Name");
            QueryCondition.Columns.Add("Value");
            System.Data.DataRow row = QueryCondition.NewRow();

            for (int i = 0; i < this.ServerQueryCondition.Tables["QueryCondition"].Rows.Count; i++)
            {
                row = QueryCondition.NewRow();
                row["Name"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Name"].ToString();
                row["Value"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Value"].ToString();

                QueryCondition.Rows.Add(row);
            }
            // Appended after the copied rows. For example, three condition rows give five rows:
            // the three conditions, then Maker, then MakeDate.
            row = QueryCondition.NewRow();
            row["Name"] = "Maker";
            row["Value"] = StaticVariable.OperationUserCode;
            QueryCondition.Rows.Add(row);

            row = QueryCondition.NewRow();
            row["Name"] = "MakeDate";
            row["Value"] = StaticVariable.NewDateTime.ToString();
            QueryCondition.Rows.Add(row);
            SubmitData.Tables.Add(QueryCondition);



            // Same result contract as QueryOperation: on false, the first Exception message is
            // shown.
            if (StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {
                // After a save the preparer fields show the current user and time again.
                SetMake();
                MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #region 打印
        /// <summary>
        /// Passes the form's styles code to the base print setup.
        /// </summary>
        private void PrintSetButtonOperation()
        {
            this.PrintSetupOperation(InputControlsStylesCode);
        }
        private void PrintViewButtonOperation()
        {
            // The grid is found by its Name, so renaming the grid control breaks preview and
            // print.
            System.Windows.Forms.Control contr = CommonFunction.FindControl(this, "gridInputAddRow");
            this.PrintViewOperation(InputControlsStylesCode, contr);
        }
        private void PrintButtonOperation()
        {
            Control contr = CommonFunction.FindControl(this, "gridInputAddRow");
            this.PrintOperation(InputControlsStylesCode, contr);
        }
        #endregion

        /// <summary>
        /// F6 saves only while the Save button is enabled, that is while the report is unchecked,
        /// and the same permission as the toolbar applies. Ctrl+F opens the query dialog.
        /// </summary>
        private void UR_ReportCombineList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F6:
                    if (this.SaveButton.Enabled)
                    {
                        // Checked here too because the key path bypasses toolBarBase_ButtonClick.
                        if (!SecurityOperation(sender, this.SaveButton.Tag.ToString())) return;
                        this.SaveOperation();
                    }
                    break;
                case System.Windows.Forms.Keys.F:
                    // Control.ModifierKeys reads the live modifier state, so this case needs Ctrl
                    // to be held when F is pressed.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                        this.QueryButtonOperation(true);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 业务操作使用此函数进行权限判定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="KeyString"></param>
        private bool SecurityOperation(object sender, string KeyString)
        {
            //当按钮的权限字段为空时不进行权限判定
            if (KeyString.Trim() == "") return true;
            // Save needs the edit permission, check and uncheck both need the check permission,
            // and any other tag passes. For example, "QueryButton" falls to the default and
            // returns true, and a tag of spaces trims to empty and returns true before the switch.
            string cUpPermissionCode = "UR_ReportCombine_Edit";
            string cExaminePermissionCode = "UR_ReportCombine_Check";
            switch (KeyString)
            {
                case("SaveButton"):
                    return (CommonFunction.Security(cUpPermissionCode));
                case("CheckButton"):
                    return (CommonFunction.Security(cExaminePermissionCode));
                case("AbandonCheckButton"):
                    return (CommonFunction.Security(cExaminePermissionCode));
                default:
                    return (true);
            }
        }
        /// <summary>
        /// 设置制单人信息
        /// </summary>
        private void SetMake()
        {
            ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Maker")).TextBoxText = StaticVariable.OperationUserCode;
            ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "MakerName")).TextBoxText = StaticVariable.OperationUserName;
            ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "MakeDate")).TextBoxText = StaticVariable.NewDateTime.ToString();
        }
        /// <summary>
        /// 重算
        /// </summary>
        public void ComputeOperation()
        {
            // Same guards as save. It submits only the condition to the compute object and on
            // success rebinds the grid to the returned table and resets the preparer fields to the
            // current user. Checker fields and toolbar state are not touched here. ToolStateData
            // keeps this button disabled while a report is checked.
            if (this.gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed) return;
            if (this.ServerQueryCondition == null) return;
            AccessDataSet Access = new AccessDataSet();
            // The object code is fixed here, not taken from a property as query and insert are.
            System.Data.DataSet SubmitData = Access.CreatInDataSet("UR_ReportCombineList_Compute");
            System.Data.DataSet ReturnData = new System.Data.DataSet();

            System.Data.DataTable QueryCondition = new System.Data.DataTable("QueryCondition");
            QueryCondition.Columns.Add("Name");
            QueryCondition.Columns.Add("Value");

            for (int i = 0; i < this.ServerQueryCondition.Tables["QueryCondition"].Rows.Count; i++)
            {
                System.Data.DataRow row = QueryCondition.NewRow();
                row["Name"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Name"].ToString();
                row["Value"] = this.ServerQueryCondition.Tables["QueryCondition"].Rows[i]["Value"].ToString();

                QueryCondition.Rows.Add(row);
            }
            SubmitData.Tables.Add(QueryCondition);



            if (StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {
                // The recomputed rows replace the grid's data source.
                gridInputAddRow.GridDataSource = ReturnData.Tables["ReturnTable"];
                SetMake();
                return;
            }
            else
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// A Checker text that is non-empty and not "null" means checked: uncheck is enabled, while
        /// check, save and recompute are disabled. For example, "null" or "" leave check, save and
        /// recompute enabled and uncheck disabled. The "null" text is treated as empty, as in
        /// QueryOperation.
        /// </summary>
        private void ToolStateData()
        {
            if (CommonFunction.FindControl(this, "Checker").Text.Trim() != "" && CommonFunction.FindControl(this, "Checker").Text.Trim() != "null")
            {
                this.CheckButton.Enabled = false;
                this.AbandonCheckButton.Enabled = true;
                this.SaveButton.Enabled = false;
                this.ComputeButton.Enabled = false;
            }
            else
            {
                this.CheckButton.Enabled = true;
                this.AbandonCheckButton.Enabled = false;
                this.SaveButton.Enabled = true;
                this.ComputeButton.Enabled = true;
            }
        }

        /// <summary>
        /// Unlike save, an empty grid here shows an error message. The request is the stored
        /// condition plus Checker and CheckDate rows. On success the checker fields are filled
        /// locally with the current user and time, and the toolbar is locked.
        /// </summary>
        private void CheckButtonOperation()
        {
            if (gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed)
            {
                MessageWindow.Show("当前无可操作的数据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Returns silently when no condition is stored, even with data rows in the grid.
            if (this.ServerQueryCondition == null) return;
            AccessDataSet Access = new AccessDataSet();
            System.Data.DataSet SubmitData = Access.CreatInDataSet("UR_ReportCombineList_Check");
            System.Data.DataSet ReturnData = new System.Data.DataSet();

            // Copy keeps the Name and Value schema and detaches the table from
            // ServerQueryCondition. The Checker rows added below therefore never reach the stored
            // condition, and the copy can join SubmitData.
            System.Data.DataTable QueryCondition = this.ServerQueryCondition.Tables["QueryCondition"].Copy();
            System.Data.DataRow row = QueryCondition.NewRow();
            row["Name"] = "Checker";
            row["Value"] = StaticVariable.OperationUserCode;
            QueryCondition.Rows.Add(row);
            row = QueryCondition.NewRow();
            row["Name"] = "CheckDate";
            row["Value"] = StaticVariable.NewDateTime.ToString();
            QueryCondition.Rows.Add(row);
            SubmitData.Tables.Add(QueryCondition);

            if (StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Checker")).TextBoxText = StaticVariable.OperationUserCode;
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckerName")).TextBoxText = StaticVariable.OperationUserName;
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckDate")).TextBoxText = StaticVariable.NewDateTime.ToString();
                // Called after the Checker field is filled, so it sees the report as checked.
                this.ToolStateData();
                return;
            }
            else
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
        /// <summary>
        /// Mirrors CheckButtonOperation but sends only the condition. On success it clears the
        /// checker fields, and ToolStateData then enables check, save and recompute again.
        /// </summary>
        private void AbandonCheckButtonOperation()
        {
            if (gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed)
            {
                MessageWindow.Show("当前无可操作的数据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.ServerQueryCondition == null) return;
            AccessDataSet Access = new AccessDataSet();
            System.Data.DataSet SubmitData = Access.CreatInDataSet("UR_ReportCombineList_AbandonCheck");
            System.Data.DataSet ReturnData = new System.Data.DataSet();

            // A copy again, because the stored table cannot be added to a second DataSet.
            System.Data.DataTable QueryCondition = this.ServerQueryCondition.Tables["QueryCondition"].Copy();
            SubmitData.Tables.Add(QueryCondition);

            if (StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData))
            {
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "Checker")).TextBoxText = "";
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckerName")).TextBoxText = "";
                ((ZENLEREX.Win.UserControl.MyInputText)CommonFunction.FindControl(this, "CheckDate")).TextBoxText = "";
                // Called after the Checker field is cleared, so it sees the report as unchecked.
                this.ToolStateData();
                return;
            }
            else
                MessageWindow.Show(ReturnData.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

        }





    }
}
