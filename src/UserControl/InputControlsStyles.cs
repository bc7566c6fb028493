/*
 * Loads InputControlsStyles.xml from the program folder on first use and keeps its Style table for
 * the rest of the run. Read filters the style rows by style code and kind. CreateInputControls
 * turns the Input rows into MyInputText controls and adds them to a container.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl.InputText
{
    /// <summary>
    /// 输入控件外观：读取外观数据文件 InputControlsStyles.xml，按外观编码创建输入控件
    /// </summary>
    public class InputControlsStyles
    {
        private static DataTable _Styles;

        /// <summary>
        /// 某外观编码的外观行；Kind 为 Input（输入控件）或 Column（表格列）
        /// </summary>
        public static DataRow[] Read(string StylesCode, string Kind)
        {
            // The file is loaded only once, so edits made to it later are not seen. A missing file
            // makes ReadXml throw.
            if (_Styles == null)
            {
                DataSet data = new DataSet();
                data.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
                _Styles = data.Tables["Style"];
            }
            // Select() returns all rows in file order. Both fields must match exactly, so an
            // unknown code or kind gives an empty array.
            DataRow[] rows = Array.FindAll(_Styles.Select(), delegate(DataRow row)
            {
                return row["StylesCode"].ToString() == StylesCode && row["Kind"].ToString() == Kind;
            });
            return rows;
        }

        /// <summary>
        /// 在容器上按外观行创建输入控件，控件名称为外观行的 Name
        /// </summary>
        public static MyInputText[] CreateInputControls(string StylesCode, Control Parent)
        {
            DataRow[] rows = Read(StylesCode, "Input");
            MyInputText[] inputs = new MyInputText[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                inputs[i] = new MyInputText();
                inputs[i].Name = rows[i]["Name"].ToString();
                inputs[i].Caption = rows[i]["Caption"].ToString();
                // Left, Top and Width come from the row and must be numeric. The height stays the
                // control's own, which is taken from its text box.
                inputs[i].SetBounds(Convert.ToInt32(rows[i]["Left"]), Convert.ToInt32(rows[i]["Top"]), Convert.ToInt32(rows[i]["Width"]), inputs[i].Height);
                // Tab order follows the order of the rows in the file.
                inputs[i].TabIndex = i;
                Parent.Controls.Add(inputs[i]);
            }
            return inputs;
        }
    }
}
