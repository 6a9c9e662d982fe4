/*
 * A text box for counts and limits on the pages: it takes digits only (typed keys other than digits
 * and editing keys are dropped, pasted text keeps its digits). It stays a TextBox, so the page
 * settings code saves and loads it like the other text boxes.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    public class NumberTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            string digits = "";
            foreach (char c in this.Text)
            {
                if (char.IsDigit(c))
                {
                    digits += c;
                }
            }
            if (digits != this.Text)
            {
                this.Text = digits;
                return;
            }
            base.OnTextChanged(e);
        }
    }
}
