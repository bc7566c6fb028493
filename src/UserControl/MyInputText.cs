/*
 * Composite input made of a 72-pixel caption label docked on the left and a text box filling the
 * rest. Caption, ReadOnly and Text all pass through to these two child controls, so the control
 * keeps no state of its own.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 带标题的文本输入控件；Text 与 TextBoxText 都是文本框的内容
    /// </summary>
    public class MyInputText : System.Windows.Forms.UserControl
    {
        private Label labelCaption = new Label();
        private TextBox textBoxInput = new TextBox();

        public MyInputText()
        {
            this.labelCaption.Dock = DockStyle.Left;
            this.labelCaption.Width = 72;
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.textBoxInput.Dock = DockStyle.Fill;
            // The text box is added before the label because docking is applied from the
            // last-added control backwards. The label therefore takes the left edge first and Fill
            // gets the remaining space.
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.labelCaption);
            // Sets the control's height to the text box's default single-line height.
            this.Height = this.textBoxInput.Height;
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Caption
        {
            get { return this.labelCaption.Text; }
            set { this.labelCaption.Text = value; }
        }
        /// <summary>
        /// 文本框是否只读
        /// </summary>
        public bool ReadOnly
        {
            get { return this.textBoxInput.ReadOnly; }
            set { this.textBoxInput.ReadOnly = value; }
        }
        /// <summary>
        /// 文本框的内容
        /// </summary>
        public override string Text
        {
            // Overriding Text sends it to the text box, so the UserControl's own text is never
            // set.
            get { return this.textBoxInput.Text; }
            set { this.textBoxInput.Text = value; }
        }
        /// <summary>
        /// 文本框的内容，与 Text 相同
        /// </summary>
        public string TextBoxText
        {
            // Delegates to Text, so both names always read and write the same value.
            get { return this.Text; }
            set { this.Text = value; }
        }
    }
}
