/*
 * A Button with FlatStyle set to Flat; all other behavior is a plain Button's.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl.XPButton
{
    /// <summary>
    /// 平面风格的按钮
    /// </summary>
    public class XPButton : Button
    {
        public XPButton()
        {
            this.FlatStyle = FlatStyle.Flat;
        }
    }
}
