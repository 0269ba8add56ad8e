using PEX2.Classes;

namespace PEX2.Controls
{
    /// <summary>
    /// The project panel. [project tools issue]
    /// </summary>
    public class ControlProject : ControlUnitAbstract
    {
        public delegate void openProjectDlg(string path);

        public ControlProject(Project project, openProjectDlg openProject) { }
    }
}
