using System;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 客户端全局变量：服务代理与登录用户信息
    /// </summary>
    public class StaticVariable
    {
        /// <summary>
        /// 客户端的 Web 服务代理
        /// </summary>
        public static ZENLEREXWebService sZENLEREXWebService = new ZENLEREXWebService();
        /// <summary>
        /// 登录用户编码
        /// </summary>
        public static string OperationUserCode = string.Empty;
        /// <summary>
        /// 登录用户名称
        /// </summary>
        public static string OperationUserName = string.Empty;
        /// <summary>
        /// 登录用户已授予的权限编码
        /// </summary>
        public static string[] PermissionCodes = new string[0];
        /// <summary>
        /// 提示窗口标题
        /// </summary>
        public static string MessageBoxTitle = "合并报表";
        /// <summary>
        /// 服务器时间与本机时间之差，登录时取得
        /// </summary>
        private static TimeSpan _ServerTimeOffset = TimeSpan.Zero;
        /// <summary>
        /// 服务器的当前时间
        /// </summary>
        public static DateTime NewDateTime
        {
            get { return DateTime.Now + _ServerTimeOffset; }
            set { _ServerTimeOffset = value - DateTime.Now; }
        }
    }
}
