/*
 * Drives the combined report list window through page setup, preview, print, F1 help and exit,
 * each test as a chain of steps that Ui.Run applies to whichever form is on top. Every test first
 * answers or closes the query dialog that appears when the window is shown. Find reaches dialog
 * controls by caption. The print test reads back the PDF that printing leaves in the user's PDF
 * folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.UR;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Tests
{
    /// <summary>
    /// 打印设置、预览、打印、帮助与退出
    /// </summary>
    public class PrintHelpTests : Ui
    {
        private UR_ReportCombineList window;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test signs in again and works on a
        /// window of its own.
        /// </summary>
        public PrintHelpTests()
        {
            Program.SignIn(Url, "admin");
            this.window = new UR_ReportCombineList();
        }

        /// <summary>
        /// 窗体中文本（去掉快捷键符号 &）为 Text 的控件
        /// </summary>
        private static T Find<T>(Control parent, string Text) where T : Control
        {
            // Depth-first: a child's descendants are searched before its later siblings, and the
            // first match in that order wins. Stripping the ampersand lets a caption such as &OK
            // match OK; null comes back when nothing matches.
            foreach (Control control in parent.Controls)
            {
                if (control is T && control.Text.Replace("&", "") == Text) return (T)control;
                T found = Find<T>(control, Text);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// 在页面设置窗口中选纸张方向并确定
        /// </summary>
        private static void ChooseOrientation(Form setup, string Orientation)
        {
            // If no radio button carries that caption, Find returns null and this line throws; Run
            // records the exception and skips the remaining steps.
            Find<RadioButton>(setup, Orientation).Checked = true;
            Find<Button>(setup, "OK").PerformClick();
        }

        [Fact]
        public void SetupKeepsPageSettingsForStylesCode()
        {
            // The second visit to page setup checks that the Landscape choice from the first visit
            // was kept, then sets Portrait back.
            Run(() => this.window.Show(),
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top => Click(this.window, "PrintSetButton"),
                setup => ChooseOrientation(setup, "Landscape"),
                top => Click(this.window, "PrintSetButton"),
                setup =>
                {
                    Assert.True(Find<RadioButton>(setup, "Landscape").Checked);
                    ChooseOrientation(setup, "Portrait");
                });
        }

        [Fact]
        public void PreviewShowsGridOnLandscapePages()
        {
            Run(() => this.window.Show(),
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top => Click(this.window, "PrintSetButton"),
                setup => ChooseOrientation(setup, "Landscape"),
                top => Click(this.window, "PrintViewButton"),
                preview =>
                {
                    // With a PreviewPrintController, Print renders the pages into images instead
                    // of sending them to a printer, so the first page can be measured.
                    PreviewPrintController controller = new PreviewPrintController();
                    PrintDocument document = ((PrintPreviewDialog)preview).Document;
                    document.PrintController = controller;
                    document.Print();
                    Bitmap page = (Bitmap)controller.GetPreviewPageInfo()[0].Image;
                    Assert.True(page.Width > page.Height);
                    // 标题行的右边线：只有四个可见列（共宽 430），从左页边 100 起
                    int right = 0;
                    // Keeps the rightmost dark pixel (red below 128) on row 110.
                    for (int x = 0; x < page.Width; x++)
                        if (page.GetPixel(x, 110).R < 128) right = x;
                    // Left margin 100 plus the four columns' 430 puts the edge at 530, and the
                    // range allows 10 either way.
                    Assert.InRange(right, 520, 540);
                    preview.Close();
                });
        }

        [Fact]
        public void PrintWritesCaptionsAndRowsOfVisibleColumns()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // One second of slack before the click, so a fresh PDF whose timestamp lands just
            // before start still counts while older files are ignored.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Run(() => this.window.Show(),
                top => Query(top, "合并资产负债表", "2026-11", "01"),
                top => Click(this.window, "PrintButton"));
            string pdf = null;
            // Polls up to 100 times with 200 ms pauses, about 20 seconds, taking any PDF written
            // since start; the folder may not exist yet.
            for (int i = 0; i < 100 && pdf == null; i++, Thread.Sleep(200))
                foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0])
                    if (File.GetLastWriteTime(file) >= start) pdf = file;
            Assert.NotNull(pdf);
            // With - as the output file, pdftotext writes the text to standard output, which is
            // read whole.
            Process text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string content = text.StandardOutput.ReadToEnd();
            Assert.Contains("期末数", content);
            Assert.Contains("1920.00", content);
            Assert.DoesNotContain("本期数", content);
        }

        [Fact]
        public void F1ShowsHelpText()
        {
            // Closing the query dialog first makes the F1 message box the next top form.
            Run(() => this.window.Show(),
                top => top.Close(),
                top => PressKey(this.window, Keys.F1),
                box => Assert.StartsWith("合并报表：", Message(box)));
        }

        [Fact]
        public void ExitClosesWindow()
        {
            // Closing a shown, non-modal form disposes it, so IsDisposed shows that ExitButton
            // closed the window.
            Run(() => this.window.Show(),
                top => top.Close(),
                top => Click(this.window, "ExitButton"),
                top => Assert.True(this.window.IsDisposed));
        }
    }
}
