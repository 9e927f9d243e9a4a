using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// A statistic that takes a unit when it is added to a report without one.
    /// </summary>
    public interface ISetUnitDefault
    {
        void SetUnitDefault(Unit toSet);
    }
}
