/*
 * Single place where message boxes are shown: it passes its arguments unchanged to MessageBox.Show
 * and returns the button the user clicked.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 提示窗口
    /// </summary>
    public class MessageWindow
    {
        /// <summary>
        /// 显示提示信息
        /// </summary>
        public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            return MessageBox.Show(Text, Caption, Buttons, Icon);
        }
    }
}
