using System.Windows.Forms;

namespace PEX2.Forms
{
    /// <summary>
    /// One line of text from the user. [project tools issue]
    /// </summary>
    public class FormInputBox : Form
    {
        public string valueStr;

        public FormInputBox(string title, string prompt) { }

        public void setMaxInputLength(int length) { }
    }
}
