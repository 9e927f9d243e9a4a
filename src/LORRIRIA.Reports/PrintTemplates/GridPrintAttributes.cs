/*
 * Carries one grid print setting: whether the alarms column is shown.
 */
namespace LORRIRIA.Reports.PrintTemplates
{
    public class GridPrintInfo
    {
        private bool _isAlarmsColumnVisible;

        public bool IsAlarmsColumnVisible
        {
            get { return _isAlarmsColumnVisible; }
            set { _isAlarmsColumnVisible = value; }
        }
    }
}
