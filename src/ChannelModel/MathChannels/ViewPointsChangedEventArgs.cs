/*
 * Carries the view points appended by a math channel; the parameterless constructor signals a
 * change without a point list, leaving AddedPoints null and PointsAdded false.
 */
using System.Collections.Generic;
using static VelleNix.Device;
using System;

namespace LORRIRIA.Reports.DSViewStates
{
    public class ViewPointsChangedEventArgs : EventArgs
    {
        private IList<DBox> _addedPoints;
        public IList<DBox> AddedPoints { get { return this._addedPoints; } private set { this._addedPoints = value; } }
        private bool _pointsAdded;
        public bool PointsAdded { get { return this._pointsAdded; } private set { this._pointsAdded = value; } }

        public ViewPointsChangedEventArgs()
        {
        }

        public ViewPointsChangedEventArgs(IList<DBox> addedPoints)
        {
            AddedPoints = addedPoints;
            PointsAdded = true;
        }
    }
}
