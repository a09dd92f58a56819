/*
 * Turns TextWriter writes into text appended to a RichTextBox. Both Write overloads pass
 * Color.Empty to Append, and each WriteLine overload adds NewLine and an optional colour first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AC6000
{
    /// <summary>
    /// Writes the reflash status into the form's console box. Every write is carried out on the
    /// box's own thread, and the writer waits for it.
    /// </summary>
    public class ControlWriter : TextWriter
    {
        private RichTextBox textbox;

        public ControlWriter(RichTextBox textbox)
        {
            this.textbox = textbox;
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public override void Write(char value)
        {
            Write(value.ToString());
        }

        public override void Write(string value)
        {
            Append(value, Color.Empty);
        }

        public override void WriteLine(string value)
        {
            WriteLine(value, Color.Empty);
        }

        public void WriteLine(string value, Color color)
        {
            Append(value + NewLine, color);
        }

        /// <summary>
        /// The colour is looked up by the enum's name, so ConsoleColor.Red becomes Color.Red.
        /// </summary>
        public void WriteLine(string value, ConsoleColor color)
        {
            WriteLine(value, Color.FromName(color.ToString()));
        }

        private void Append(string value, Color color)
        {
            // Invoke reruns this call on the box's thread and returns only when it ends, so a
            // writer on a worker thread blocks until its text is shown.
            if (textbox.InvokeRequired)
            {
                textbox.Invoke(new Action(delegate { Append(value, color); }));
                return;
            }
            // Collapsing the selection at the end makes SelectionColor tint only the appended
            // text. Resetting the colour afterwards keeps later text in ForeColor.
            textbox.SelectionStart = textbox.TextLength;
            textbox.SelectionLength = 0;
            textbox.SelectionColor = color.IsEmpty ? textbox.ForeColor : color;
            textbox.AppendText(value);
            textbox.SelectionColor = textbox.ForeColor;
            textbox.ScrollToCaret();
        }
    }
}
