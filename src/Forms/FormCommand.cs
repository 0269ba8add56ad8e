using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Forms
{
    /// <summary>
    /// Direct commands to the bus. [protocol issue]
    /// </summary>
    public class FormCommand : Form
    {
        public string[] command;

        public FormCommand(ProtocolAbstract protocol, StatusBarLine statusBar) { }

        public void setLastCommand(string[] lastCommand) { command = lastCommand; }
    }
}
