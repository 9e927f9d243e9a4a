using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A value line whose value is calculated from the graph's channels (e.g. their maximum).
    /// </summary>
    [Serializable]
    public abstract class CalculatedValueLine : ValueLine
    {
        protected CalculatedValueLine()
        {
        }

        protected CalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected abstract double GetCalculatedValue();

        /// <summary>
        /// Sets <see cref="ValueLine.CanBeVisible"/> from the channels the line is calculated from.
        /// </summary>
        protected abstract void UpdateCanBeVisible();

        /// <summary>
        /// Calculates the value again and moves the line to it.
        /// </summary>
        protected void OnCalculationChanged()
        {
            if (Report == null)
                return; // read back from a file: its channels come with the report
            OnDisplayValueChanged(GetCalculatedValue());
            OnPropertyChanged("LabelText");
        }

        protected void channel_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            OnCalculationChanged();
        }

        protected void channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var view = sender as ViewStateBase;
            switch (e.PropertyName)
            {
                case "Visible":
                    UpdateCanBeVisible();
                    if (Unit == null && view.Visible && Report != null)
                        goto case "Unit"; // the first of its channels shown: the line takes its unit and axis
                    break;
                case "Unit":
                    Unit = view.Unit;
                    if (Report != null)
                        Plotter = Report.GetPlotterFromBaseUnit(view.ViewBaseUnit, view.Unit);
                    UpdatePrecisionResolution();
                    break;
                default:
                    return;
            }
            OnCalculationChanged();
        }

        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();
            UpdateCanBeVisible();
        }
    }
}
