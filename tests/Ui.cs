/*
 * Shared base for the UI tests: each test instance starts the server on a fixed local Url with the
 * sample data, then drives forms from a Windows Forms message loop. Run executes one step per
 * timer tick on the UI thread, passing each the topmost visible form, so steps can answer modal
 * dialogs and message boxes as they appear. Click and PressKey reach protected handlers through
 * reflection. Parallel runs are switched off for the assembly because tests share the server port,
 * static client state and the thread's open forms.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ZENLEREX.Client;
using ZENLEREX.Client.UR;
using ZENLEREX.Server;
using ZENLEREX.Win.Common;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Tests
{
    /// <summary>
    /// 测试的公共部分：启动服务器替身（样例数据复原），在消息循环中逐步操作窗体
    /// </summary>
    public class Ui
    {
        public const string Url = "http://127.0.0.1:18731/ZENLEREXWebService/";

        public Ui()
        {
            // xUnit constructs the class once per test, so this start with the sample data happens
            // before every test.
            ZENLEREXServer.Start(Url, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.xml"));
        }

        /// <summary>
        /// 先执行 start，再每隔 100 毫秒执行一步，每步拿到当时最上层的窗体（模态窗口打开时也照常进行）；
        /// 各步完成后关闭剩下的窗体。步骤或窗体中的异常在结束后抛出
        /// </summary>
        public static void Run(Action start, params Action<Form>[] steps)
        {
            Exception failure = null;
            bool done = false;
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            // Only the first exception is kept, whether it comes from a step or from a form's
            // event handler on the UI thread.
            ThreadExceptionEventHandler onError = delegate(object s, ThreadExceptionEventArgs e) { failure = failure ?? e.Exception; };
            EventHandler tick = null;
            tick = delegate(object s, EventArgs e)
            {
                ((Timer)s).Dispose();
                // Each tick disposes its own timer and schedules a fresh one, so one timer is
                // pending at a time; once Application.Run has returned, done stops the chain.
                if (done) return;
                Timer next = new Timer();
                next.Interval = 100;
                next.Tick += tick;
                next.Start();
                // Read before the step runs, so a step sees the form that was on top when its tick
                // fired.
                Form top = Top();
                try
                {
                    // start runs alone on the first tick, then one step per tick while no failure
                    // is recorded; after that, leftover forms are closed one per tick and finally
                    // the message loop is ended.
                    if (start != null) { Action first = start; start = null; first(); }
                    else if (failure == null && queue.Count > 0) queue.Dequeue()(top);
                    else if (top != null) top.Close();
                    else Application.ExitThread();
                }
                catch (Exception ex) { failure = failure ?? ex; }
            };
            Application.ThreadException += onError;
            // The first tick is called directly with a throwaway timer, so start runs before the
            // loop begins; its successor fires once Application.Run pumps messages, including
            // inside modal dialog loops.
            tick(new Timer(), EventArgs.Empty);
            Application.Run();
            done = true;
            Application.ThreadException -= onError;
            // ExceptionDispatchInfo rethrows with the failing step's original stack trace.
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            Assert.Empty(queue);
        }

        /// <summary>
        /// 最上层的可见窗体
        /// </summary>
        public static Form Top()
        {
            Form top = null;
            // The last visible form in Application.OpenForms wins; null when none is visible,
            // which tells Run to end the loop.
            foreach (Form form in Application.OpenForms)
                if (form.Visible) top = form;
            return top;
        }

        /// <summary>
        /// 提示窗口的文本，并关闭它
        /// </summary>
        public static string Message(Form box)
        {
            // Reads the private msgbox_text field of the box's own type by reflection, then closes
            // the box so the next step sees what lies beneath.
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Close();
            return text;
        }

        /// <summary>
        /// 在查询条件窗口中输入并按确定
        /// </summary>
        public static void Query(Form dialog, string ReportName, string KjYearPeriod, string ReportType)
        {
            // Fails the step unless the top form is the query dialog.
            UR_ReportCombineQC qc = Assert.IsType<UR_ReportCombineQC>(dialog);
            qc.FindControl("ReportName").Text = ReportName;
            qc.FindControl("KjYearPeriod").Text = KjYearPeriod;
            qc.FindControl("ReportType").Text = ReportType;
            ((Button)qc.FindControl("OkButton")).PerformClick();
        }

        /// <summary>
        /// 经工具栏的按钮事件按下带此 Tag 的按钮（含隐藏的按钮）
        /// </summary>
        public static void Click(UR_ReportCombineList window, string Tag)
        {
            // Raises the toolbar's ButtonClick through its protected OnButtonClick, once for every
            // button whose Tag equals the given text, so hidden buttons work too; an unmatched tag
            // does nothing.
            foreach (ToolBarButton button in window.toolBarBase.Buttons)
                if (Tag.Equals(button.Tag))
                    typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.toolBarBase, new object[] { new ToolBarButtonClickEventArgs(button) });
        }

        /// <summary>
        /// 窗体收到按键（KeyDown）
        /// </summary>
        public static void PressKey(Form window, Keys key)
        {
            // Calls the protected OnKeyDown directly, so the form's KeyDown handlers run without
            // needing focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { new KeyEventArgs(key) });
        }

        public static string Field(Form window, string Name)
        {
            // Text of whatever control CommonFunction.FindControl returns for Name.
            return CommonFunction.FindControl(window, Name).Text;
        }
    }
}
