using LORRIRIA.Alarming;
using LORRIRIA.Reports;
using Microsoft.VisualBasic.FileIO;
using static VelleNix.Device;
using VelleNix.Units;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using LORRIRIA;
namespace LORRIRIA.Realtime
{
    /// <summary>
    /// The class for the DataTemplate for the alarm triggered notifications.
    /// </summary>
    public partial class AlarmTriggeredTemplate : UserControl
    {
        #region Public Constructors

        public AlarmTriggeredTemplate()
        {
            // This loads the XAML markup. Named elements are unavailable until it has run.
            this.InitializeComponent();
        }

        #endregion Public Constructors
    }
}
