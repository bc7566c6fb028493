/*
 * Checks start-up and querying of the combined report list window: sign-in, the query dialog that
 * opens with the window, its validation, defaults and cancel, which grid columns and header fields
 * a query fills, and the messages for an unknown user or an unreachable server. Each test signs
 * in, builds the window and hands its steps to Ui.Run, so each step receives the dialog or message
 * box on top at that moment.
 */
using System;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.UR;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Tests
{
    /// <summary>
    /// 启动、查询条件窗口、查询与服务器错误
    /// </summary>
    public class QueryTests : Ui
    {
        [Fact]
        public void StartSignsInAndOpensWindowWithQueryDialog()
        {
            Assert.True(Program.SignIn(Url, "admin"));
            UR_ReportCombineList window = new UR_ReportCombineList();
            Run(() => window.Show(),
                dialog =>
                {
                    // Showing the window opens the query dialog, so this step receives the dialog,
                    // yet the window's header controls and grid already exist.
                    Assert.IsType<UR_ReportCombineQC>(dialog);
                    foreach (string name in new string[] { "ReportName", "KjYearPeriod", "Maker", "MakerName", "MakeDate", "Checker", "CheckerName", "CheckDate" })
                        Assert.NotNull(CommonFunction.FindControl(window, name));
                    // Before any query, the preparer name is already filled for admin, and the
                    // grid starts with 8 columns.
                    Assert.Equal("管理员", Field(window, "MakerName"));
                    Assert.Equal(8, ((GridInput)CommonFunction.FindControl(window, "gridInputAddRow")).Cols.Count);
                    dialog.Close();
                },
                top => Assert.Same(window, top));
        }

        [Fact]
        public void DialogRefusesEmptyInputRestoresDefaultsAndCancelKeepsReport()
        {
            Program.SignIn(Url, "admin");
            UR_ReportCombineList window = new UR_ReportCombineList();
            UR_ReportCombineQC dialog = null;
            Run(() => window.Show(),
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top => Click(window, "QueryButton"),
                top => { dialog = (UR_ReportCombineQC)top; Query(top, "", "2026-10", "02"); },
                box => Assert.Equal("报表名称不能为空！", Message(box)),
                top =>
                {
                    // After the refusal message closes, the same dialog is back on top and
                    // QueryCondition stays null, so the empty input was never accepted.
                    Assert.Same(dialog, top);
                    Assert.Null(dialog.QueryCondition);
                    ((Button)dialog.FindControl("DefaultButton")).PerformClick();
                    Assert.Equal("", dialog.FindControl("KjYearPeriod").Text);
                    Assert.Equal("01", dialog.FindControl("ReportType").Text);
                    dialog.Close();
                },
                top =>
                {
                    // Closing the dialog cancels it, and the window still holds the report from
                    // the first query: its name and 4 rows.
                    Assert.Equal("合并资产负债表", Field(window, "ReportName"));
                    Assert.Equal(4, ((GridInput)CommonFunction.FindControl(window, "gridInputAddRow")).Rows.Count);
                });
        }

        [Fact]
        public void QueryShowsCombinedFiguresColumnsByTypeAndApprovedState()
        {
            Program.SignIn(Url, "admin");
            UR_ReportCombineList window = new UR_ReportCombineList();
            // The grid is fetched once before showing, and each re-query refills this same
            // control, so its column visibility follows the latest report type.
            GridInput grid = (GridInput)CommonFunction.FindControl(window, "gridInputAddRow");
            Run(() => window.Show(),
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top =>
                {
                    Assert.Equal(4, grid.Rows.Count);
                    Assert.Equal("1920.00", grid[1, 3]);
                    // Report type 01 shows Sdata and CCData and hides CData and LastYData; type 02
                    // below reverses this.
                    Assert.True(grid.Cols["Sdata"].Visible && grid.Cols["CCData"].Visible);
                    Assert.False(grid.Cols["CData"].Visible || grid.Cols["LastYData"].Visible);
                    Click(window, "QueryButton");
                },
                top => Query(top, "合并利润表", "2026-11", "02"),
                top =>
                {
                    Assert.False(grid.Cols["Sdata"].Visible || grid.Cols["CCData"].Visible);
                    Assert.True(grid.Cols["CData"].Visible && grid.Cols["YData"].Visible && grid.Cols["LastCData"].Visible && grid.Cols["LastYData"].Visible);
                    Click(window, "QueryButton");
                },
                top => Query(top, "合并资产负债表", "2026-10", "01"),
                top =>
                {
                    // Period 2026-10 is approved: it shows its stored make date and approver, and
                    // toolbar buttons 5 and 6 are disabled.
                    Assert.Equal("2026-11-05 09:30:00", Field(window, "MakeDate"));
                    Assert.Equal("管理员", Field(window, "CheckerName"));
                    Assert.False(window.toolBarBase.Buttons[5].Enabled || window.toolBarBase.Buttons[6].Enabled);
                    Click(window, "QueryButton");
                },
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top =>
                {
                    // The make date for 2026-11 is checked against a 2-second window ending at
                    // StaticVariable.NewDateTime, not against a fixed value.
                    Assert.InRange(DateTime.Parse(Field(window, "MakeDate")), StaticVariable.NewDateTime.AddSeconds(-2), StaticVariable.NewDateTime);
                    Assert.Equal("", Field(window, "CheckerName"));
                    Assert.True(window.toolBarBase.Buttons[5].Enabled && window.toolBarBase.Buttons[6].Enabled);
                });
        }

        [Fact]
        public void UnknownUserAndUnreachableServerEndInMessages()
        {
            UR_ReportCombineList window = null;
            // The start action itself asserts that the unknown user fails to sign in; the refusal
            // message box is then the first top form.
            Run(() => Assert.False(Program.SignIn(Url, "nobody")),
                box => Assert.Equal("用户“nobody”不存在！", Message(box)),
                top =>
                {
                    Program.SignIn(Url, "admin");
                    // Only the web service address changes after the successful sign-in, so the
                    // later query is what meets the connection failure.
                    StaticVariable.sZENLEREXWebService.Url = "http://127.0.0.1:9/";
                    window = new UR_ReportCombineList();
                    window.Show();
                },
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                box => Assert.StartsWith("无法连接服务器", Message(box)),
                top => Assert.Same(window, top));
        }
    }
}
