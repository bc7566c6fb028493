/*
 * Base form for entry windows. From a style code it creates read-only header inputs, gives every
 * GridInput on the form its column names, captions and widths, and moves each grid below the
 * inputs. Print preview and printing each build a new PrintDocument from CreatePrintDocument. That
 * document uses page settings kept per style code for the whole run and pages through the grid
 * rows. F1 shows a text file named after the form.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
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
            // KeyPreview lets OnKeyDown receive F1 even while a child control has the focus.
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
            // After the loop, bottom is the lowest input edge plus a 4-pixel gap, or 0 when the
            // style has no Input rows.
            int bottom = 0;
            foreach (MyInputText input in InputControlsStyles.CreateInputControls(StylesCode, this))
            {
                input.ReadOnly = true;
                bottom = Math.Max(bottom, input.Bottom + 4);
            }
            // Only GridInput controls placed directly on the form are found here. Each of them
            // gets the same Column rows.
            foreach (Control control in this.Controls)
            {
                GridInput grid = control as GridInput;
                if (grid == null) continue;
                DataRow[] columns = InputControlsStyles.Read(StylesCode, "Column");
                // Setting Count first creates the Column objects that the loop then fills by
                // index.
                grid.Cols.Count = columns.Length;
                for (int i = 0; i < columns.Length; i++)
                {
                    grid.Cols[i].Name = columns[i]["Name"].ToString();
                    grid.Cols[i].Caption = columns[i]["Caption"].ToString();
                    // Width must be numeric in the style file, otherwise Convert.ToInt32 throws.
                    grid.Cols[i].Width = Convert.ToInt32(columns[i]["Width"]);
                }
                // Example: inputs ending at 60 give bottom 64. A grid at Top 40 gets height 24, so
                // the form grows by 24 and the grid moves to 64 and loses 24 pixels of height,
                // keeping its bottom edge where it was. A grid already below the inputs gets 0 or
                // less and is left alone.
                int height = bottom - grid.Top;
                if (height <= 0) continue;
                this.Height += height;
                grid.SetBounds(grid.Left, bottom, grid.Width, grid.Height - height);
            }
        }
        /// <summary>
        /// 各外观编码的页面设置，程序运行期间保存
        /// </summary>
        private static Hashtable PageSettingsList = new Hashtable();

        /// <summary>
        /// Creates the entry on first use, so each style code keeps one PageSettings object that
        /// every form shares for the rest of the run.
        /// </summary>
        private static PageSettings GetPageSettings(string StylesCode)
        {
            if (!PageSettingsList.Contains(StylesCode)) PageSettingsList[StylesCode] = new PageSettings();
            return (PageSettings)PageSettingsList[StylesCode];
        }
        /// <summary>
        /// 打印设置：设置该外观编码的页面
        /// </summary>
        public void PrintSetupOperation(string StylesCode)
        {
            PageSetupDialog dialog = new PageSetupDialog();
            // The dialog edits the stored object itself, so previews and prints made later use the
            // changed settings.
            dialog.PageSettings = GetPageSettings(StylesCode);
            dialog.ShowDialog(this);
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        public void PrintViewOperation(string StylesCode, Control PrintControl)
        {
            PrintPreviewDialog dialog = new PrintPreviewDialog();
            // PrintControl must be a GridInput, otherwise the cast throws.
            dialog.Document = this.CreatePrintDocument(StylesCode, (GridInput)PrintControl);
            // Mono 的预览按纸张的纵向尺寸作图：横向时预览用宽、高对调的纸张
            PageSettings settings = (PageSettings)dialog.Document.DefaultPageSettings.Clone();
            // The clone leaves the stored per-style settings unchanged. Example: landscape paper
            // of 827 by 1169 becomes portrait paper of 1169 by 827, which is the same page shape.
            if (settings.Landscape)
            {
                settings.PaperSize = new PaperSize(settings.PaperSize.PaperName, settings.PaperSize.Height, settings.PaperSize.Width);
                settings.Landscape = false;
            }
            dialog.Document.DefaultPageSettings = settings;
            dialog.ShowDialog(this);
        }
        /// <summary>
        /// 打印到默认打印机
        /// </summary>
        public void PrintOperation(string StylesCode, Control PrintControl)
        {
            // Uses the stored page settings directly, without the landscape swap that the preview
            // applies.
            this.CreatePrintDocument(StylesCode, (GridInput)PrintControl).Print();
        }
        /// <summary>
        /// 表格的打印文档：每页先印标题行，再印放得下的数据行，只印可见列
        /// </summary>
        private PrintDocument CreatePrintDocument(string StylesCode, GridInput grid)
        {
            PrintDocument document = new PrintDocument();
            document.DefaultPageSettings = GetPageSettings(StylesCode);
            // next is the next data row to print and is shared by both handlers. BeginPrint resets
            // it to the first row after the fixed rows, so the same document can be printed more
            // than once, for example again from the preview window.
            int next = 0;
            document.BeginPrint += delegate { next = grid.Rows.Fixed; };
            document.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                // Row height is the line height of the form's font plus 6 units of padding.
                float height = this.Font.GetHeight(e.Graphics) + 6;
                float y = e.MarginBounds.Top;
                // The fixed rows are printed again at the top of every page.
                for (int r = 0; r < grid.Rows.Fixed; r++, y += height)
                    this.PrintRow(e.Graphics, grid, r, e.MarginBounds.Left, y, height);
                // Rows are added while a whole row still fits above the bottom margin. Example:
                // with margins from 100 to 1000, a row height of 20 and one fixed row, data rows
                // start at y 120 and the last one starts at 980, so 44 data rows fit on the page.
                for (; next < grid.Rows.Count && y + height <= e.MarginBounds.Bottom; next++, y += height)
                    this.PrintRow(e.Graphics, grid, next, e.MarginBounds.Left, y, height);
                e.HasMorePages = next < grid.Rows.Count;
            };
            return document;
        }
        /// <summary>
        /// Draws one row starting at x, one box per visible column, using the grid column widths as
        /// print widths. Fixed rows print the column captions and other rows print the cell values.
        /// </summary>
        private void PrintRow(Graphics graphics, GridInput grid, int row, float x, float y, float height)
        {
            for (int c = 0; c < grid.Cols.Count; c++)
            {
                if (!grid.Cols[c].Visible) continue;
                graphics.DrawRectangle(Pens.Black, x, y, grid.Cols[c].Width, height);
                // Convert.ToString turns an unset cell (null) into empty text.
                graphics.DrawString(row < grid.Rows.Fixed ? grid.Cols[c].Caption : Convert.ToString(grid[row, c]), this.Font, Brushes.Black, x + 2, y + 3);
                x += grid.Cols[c].Width;
            }
        }
        /// <summary>
        /// F1 显示本窗口的帮助文本（窗口名称.help.txt）
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Example: a form named FrmX reads FrmX.help.txt from the program folder. If the file
            // is missing, ReadAllText throws.
            if (e.KeyCode == Keys.F1)
                MessageWindow.Show(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.Name + ".help.txt")), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The base handler still runs after F1 is handled, so KeyDown subscribers also receive
            // the key.
            base.OnKeyDown(e);
        }
    }
}
