/*
 * Shows the name and version of the assembly that contains this dialog, both read by reflection
 * when the dialog is built.
 */
using System.Reflection;
using MTControls;

namespace LORRIRIA
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class AboutDialog : IconlessWindow
    {
        public AboutDialog()
        {
            InitializeComponent();

            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            txtProduct.Text = name.Name;
            txtVersion.Text = name.Version.ToString();
        }
    }
}
