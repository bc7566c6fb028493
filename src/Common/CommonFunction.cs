/*
 * Two static helpers for forms. The first looks up a control by name through all nested
 * containers. The second checks a permission code against the codes stored at sign-in and warns
 * the user when the code is not among them.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// 在容器及其子控件中按名称查找控件，找不到时为 null
        /// </summary>
        public static Control FindControl(Control Parent, string Name)
        {
            // With true, Find searches every nested child control. If several controls share the
            // name, the first match is returned.
            Control[] found = Parent.Controls.Find(Name, true);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// 登录用户是否拥有该权限编码；没有时提示用户
        /// </summary>
        public static bool Security(string PermissionCode)
        {
            // The match is exact and case-sensitive. Before sign-in PermissionCodes is an empty
            // array, so every check fails and shows the warning.
            if (Array.IndexOf(StaticVariable.PermissionCodes, PermissionCode) >= 0) return true;
            MessageWindow.Show("您没有此项操作的权限（" + PermissionCode + "）！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
