/*
 * Event data that carries the Unit whose graph range changed.
 */
using VelleNix.Units;
using System;

namespace LORRIRIA.Reports.Graph
{
    public class GraphRangeChangedEventArgs : EventArgs
    {
        public Unit Unit { get; private set; }

        public GraphRangeChangedEventArgs(Unit unit)
        {
            Unit = unit;
        }
    }
}
