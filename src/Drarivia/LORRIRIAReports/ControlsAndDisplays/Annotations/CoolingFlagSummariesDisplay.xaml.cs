/*
 * Fills the summary grid with one row per cooling-flag point of the dataset shown in this control,
 * using the flag definitions of the report found in an enclosing ItemsControl. The work happens
 * whenever the DataContext changes: a DatasetViewState with flag points and a plain temperature
 * unit gets its rows computed, and any other context collapses the control. Each row carries the
 * flag name, reading number, time, temperature, and the time and average rate since the previous
 * row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using static VelleNix.Device;
using VelleNix.Units;

namespace LORRIRIA.Reports
{
    public partial class CoolingFlagsSummaryDisplay : UserControl
    {
        public CoolingFlagsSummaryDisplay()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DatasetViewState dsvs = this.DataContext as DatasetViewState;

            // Rows are built only for a temperature unit that is not an EngineeringUnit, and, for
            // a humidity device, only when the view's base unit is power; otherwise the control
            // collapses below.
            if (dsvs != null && dsvs.CoolingFlags != null && dsvs.CoolingFlags.Count > 0 && dsvs.Unit.Type == UnitType.Temperature &&
                !(dsvs.Unit is EngineeringUnit) && ((dsvs.Dataset.Device.Features.DeviceType != SpecialDeviceType.Humidity) || dsvs.ViewBaseUnit.Type == UnitType.Power))
            {
                ItemsControl ic = Helpers.FindParent<ItemsControl>(this);
                
                // A missing parent or report returns without collapsing, leaving the grid empty
                // but visible.
                if(ic == null)
                    return;

                MTReport r = ic.DataContext as MTReport;
                
                if (r == null)
                    return;

                List<CoolingFlagSummary> summaries = new List<CoolingFlagSummary>();

                string name;
                int readingNum;
                System.DateTime time;
                double temp = double.MinValue;
                System.TimeSpan elapsed;
                double rate;
                int currentIndex = -1, previousIndex = -1, flag = 0;

                for (int i = 0; i < dsvs.CoolingFlags.Count; i++)
                {
                    try
                    {
                        // Steps through the point indices in the order the collection's Values
                        // enumerate them.
                        currentIndex = dsvs.CoolingFlags.Values.Skip(i).First().Index;
                        temp = dsvs.Values[currentIndex].Value;

                        // The flag cycles through the report's list: it advances one step while
                        // the temperature is at or below the next flag's threshold (converted into
                        // the dataset unit), and it drops to 0 when the temperature is above that
                        // threshold or the last flag is reached. With three flags, a falling run
                        // gives 0, 1, 2, then back to 0.
                        if (flag + 1 >= r.CoolingFlags.Flags.Count)
                        {
                            flag = 0;
                        }
                        else
                        {
                            double threshold = r.CoolingFlags.Unit.Convert(r.CoolingFlags.Flags[flag + 1].Threshold, dsvs.Unit);

                            if (temp > threshold)
                            {
                                flag = 0;
                            }
                            else
                            {
                                flag++;
                            }
                        }

                        name = r.CoolingFlags.Flags[flag].Name;
                        readingNum = currentIndex + 1;
                        time = dsvs.Time[currentIndex];

                        // Rate is the drop per minute since the previous row, e.g. 60 then 40 over
                        // 10 minutes gives 2; the first row and every flag-0 row get zero elapsed
                        // time and zero rate.
                        if (previousIndex > -1 && flag > 0)
                        {
                            elapsed = time.ToUniversalTime() - dsvs.Time[previousIndex].ToUniversalTime();
                            rate = (dsvs.Values[previousIndex].Value - temp) / elapsed.TotalMinutes;
                        }
                        else
                        {
                            elapsed = System.TimeSpan.Zero;
                            rate = 0.0;
                        }

                        summaries.Add(new CoolingFlagSummary(name, readingNum, time, temp, elapsed, rate));

                        // previousIndex moves only after a row is added; an exception inside the
                        // try skips that point with no row.
                        previousIndex = currentIndex;
                    }
                    catch { }

                }
                
                this.grid.ItemsSource = summaries;

                return;
            }

            this.Visibility = Visibility.Collapsed;
        }
    }
}
