// Stand-in for the host application's control library: the text field, message box and video
// encoding dialog that the add-in uses, with only the members that it calls.
using System;
using System.Windows.Forms;

namespace XSplit.ControlLibrary
{
    public class BorderlessTextField : TextBox
    {
    }

    public class frmMessageBox : Form
    {
        // Shows the text with the one OK button that the add-in asks for; the icon has no art here.
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            using (frmMessageBox box = new frmMessageBox { Text = caption, AcceptButton = ok, AutoSize = true })
            {
                box.Controls.Add(new FlowLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    Controls = { new Label { Name = "lblText", Text = text, AutoSize = true }, ok }
                });
                return box.ShowDialog(owner);
            }
        }
    }

    public class VideoEncodingConfig : Form
    {
        public NumericUpDown numBuffer = new NumericUpDown { Name = "numBuffer", Maximum = 1000000 };
        public NumericUpDown numBuffer2 = new NumericUpDown { Name = "numBuffer2", Maximum = 1000000 };
        public Button btnReset = new Button { Name = "btnReset", Text = "Reset" };
        public Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };

        public Action<bool> AfterInitFields;

        public VideoEncodingConfig()
        {
            Text = "Video Encoding";
            AcceptButton = btnOK;
            Controls.Add(new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                Controls = { new Label { Text = "Buffer size:" }, numBuffer, numBuffer2, btnReset, btnOK }
            });
            btnReset.Click += (sender, e) => InitFields(true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitFields(false);
        }

        private void InitFields(bool reset)
        {
            if (AfterInitFields != null)
            {
                AfterInitFields(reset);
            }
        }
    }
}
