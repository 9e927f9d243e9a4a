/*
 * Base view model for editing one value line. It offers a fixed two-entry map from label positions
 * to localised texts, and shows the line by its full label, with the value and unit included.
 */
using System.Collections.Generic;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Graph;
using MTControls.ViewModels;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLineVM : ViewModelBase<ValueLine>
    {
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string>
        {
            { GraphLineLabelPosition.TopLeft, Resources.Top },
            { GraphLineLabelPosition.BottomRight, Resources.Bottom }
        };

        public ValueLineVM(ValueLine item) : base(item) { }

        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions { get { return this._positionDisplayOptions; } }

        public override string ToString()
        {
            return base.Item.FullLabel;
        }
    }
}
