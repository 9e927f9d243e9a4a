namespace LORRIRIA.Reports
{
    /// <summary>
    /// Something drawn in a report, told when it is put in or taken out of the report.
    /// </summary>
    public interface IReportElement<T> where T : MTReport
    {
        T Report { get; }
        void OnReportAttached(T report);
        void OnReportDetached(T report);
    }
}
