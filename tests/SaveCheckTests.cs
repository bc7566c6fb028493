/*
 * Tests saving, recalculation, approval, withdrawal and the edit permission on the combined report
 * list window, comparing what the window shows with what the server holds. Open signs in as the
 * given user, builds the window and puts a query step, always with report type 02, ahead of the
 * test's own steps before handing them to Ui.Run. Stored sends its own query straight to the web
 * service, apart from the window, so the saved row can be checked independently of the screen.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.UR;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Tests
{
    /// <summary>
    /// 保存、重算、审核、弃审与权限
    /// </summary>
    public class SaveCheckTests : Ui
    {
        /// <summary>
        /// Set by Open; Cell and the step lambdas rely on Open having built the window.
        /// </summary>
        private UR_ReportCombineList window;

        /// <summary>
        /// 服务器上该报表该期间的第一行
        /// </summary>
        private static DataRow Stored(string ReportName, string KjYearPeriod)
        {
            // The request is a dataset created for UR_ReportCombineList_Query plus a
            // QueryCondition table of Name/Value pairs.
            DataSet SubmitData = new AccessDataSet().CreatInDataSet("UR_ReportCombineList_Query");
            DataTable condition = SubmitData.Tables.Add("QueryCondition");
            condition.Columns.Add("Name");
            condition.Columns.Add("Value");
            condition.Rows.Add("ReportName", ReportName);
            condition.Rows.Add("KjYearPeriod", KjYearPeriod);
            DataSet ReturnData = new DataSet();
            // Execute fills ReturnData by reference; a false result fails the test, and reading
            // the first row of ReturnTable throws if that table is missing or empty.
            Assert.True(StaticVariable.sZENLEREXWebService.Execute(SubmitData, ref ReturnData));
            return ReturnData.Tables["ReturnTable"].Rows[0];
        }

        /// <summary>
        /// 以该用户登录，打开窗口并查询报表，然后执行各步
        /// </summary>
        private void Open(string UserCode, string ReportName, string KjYearPeriod, params System.Action<Form>[] steps)
        {
            Assert.True(Program.SignIn(Url, UserCode));
            this.window = new UR_ReportCombineList();
            // Slot 0 holds the query, and the caller's steps are copied after it in their order.
            System.Action<Form>[] all = new System.Action<Form>[steps.Length + 1];
            all[0] = top => Query(top, ReportName, KjYearPeriod, "02");
            steps.CopyTo(all, 1);
            Run(() => this.window.Show(), all);
        }

        private string Cell(int row, int col)
        {
            // Looks the grid up afresh on each call and reads the cell by row and column index.
            return (string)((GridInput)CommonFunction.FindControl(this.window, "gridInputAddRow"))[row, col];
        }

        [Fact]
        public void SaveStoresCombinedFiguresWithPreparer()
        {
            Open("admin", "合并利润表", "2026-11",
                top => Click(this.window, "SaveButton"),
                box => Assert.Equal("保存完毕！", Message(box)),
                top =>
                {
                    // After saving, the preparer is the signed-in user and the server row holds
                    // 620.00, the recalculated figure, with a new make date.
                    Assert.Equal(StaticVariable.OperationUserName, Field(this.window, "MakerName"));
                    DataRow stored = Stored("合并利润表", "2026-11");
                    Assert.Equal("620.00", stored["CData"]);
                    Assert.NotEqual("2026-12-01 10:00:00", stored["MakeDate"]);
                });
        }

        [Fact]
        public void F6Saves()
        {
            Open("admin", "合并利润表", "2026-11",
                top => PressKey(this.window, Keys.F6),
                box => Assert.Equal("保存完毕！", Message(box)),
                top => Assert.Equal("620.00", Stored("合并利润表", "2026-11")["CData"]));
        }

        [Fact]
        public void RecalculateShowsMemberSumsWithoutStoring()
        {
            Open("admin", "合并利润表", "2026-11",
                top => Assert.Equal("600.00", Cell(1, 4)),
                top => Click(this.window, "ComputeButton"),
                top =>
                {
                    // The grid showed 600.00, the figure the server holds, before ComputeButton;
                    // afterwards only the grid reads 620.00.
                    Assert.Equal("620.00", Cell(1, 4));
                    Assert.Equal("600.00", Stored("合并利润表", "2026-11")["CData"]);
                });
        }

        [Fact]
        public void ApproveRecordsApproverAndLocksSaving()
        {
            Open("admin", "合并利润表", "2026-11",
                top => Click(this.window, "CheckButton"),
                top =>
                {
                    Assert.Equal("管理员", Field(this.window, "CheckerName"));
                    // Approval disables toolbar buttons 5 and 6 and stores the approver's code,
                    // while the window shows the name.
                    Assert.False(this.window.toolBarBase.Buttons[5].Enabled || this.window.toolBarBase.Buttons[6].Enabled);
                    Assert.Equal("admin", Stored("合并利润表", "2026-11")["Checker"]);
                });
        }

        [Fact]
        public void WithdrawClearsApproverAndUnlocksSaving()
        {
            Open("admin", "合并资产负债表", "2026-10",
                top => Click(this.window, "AbandonCheckButton"),
                top =>
                {
                    // Withdrawing 2026-10, which starts approved, empties the approver on screen
                    // and on the server; ToString turns a DBNull value into an empty string.
                    Assert.Equal("", Field(this.window, "Checker"));
                    Assert.True(this.window.toolBarBase.Buttons[5].Enabled && this.window.toolBarBase.Buttons[6].Enabled);
                    Assert.Equal("", Stored("合并资产负债表", "2026-10")["Checker"].ToString());
                });
        }

        [Fact]
        public void UserWithoutPermissionCannotSave()
        {
            // User zhang lacks UR_ReportCombine_Edit: both the button and F6 are refused with the
            // same message, and the stored figure stays 600.00.
            Open("zhang", "合并利润表", "2026-11",
                top => Click(this.window, "SaveButton"),
                box => Assert.Equal("您没有此项操作的权限（UR_ReportCombine_Edit）！", Message(box)),
                top => PressKey(this.window, Keys.F6),
                box => Assert.Equal("您没有此项操作的权限（UR_ReportCombine_Edit）！", Message(box)),
                top => Assert.Equal("600.00", Stored("合并利润表", "2026-11")["CData"]));
        }

        [Fact]
        public void ApprovingReportNeverSavedShowsServerReason()
        {
            // Approving a period that has no saved row is refused by the server, its reason is
            // shown as a message, and no approver is set.
            Open("admin", "合并资产负债表", "2026-11",
                top => Click(this.window, "CheckButton"),
                box => Assert.Equal("报表“合并资产负债表”2026-11 期尚未保存，不能审核或弃审！", Message(box)),
                top => Assert.Equal("", Field(this.window, "Checker")));
        }
    }
}
