using System;
using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Generic report preview construct. Maintained for legacy purposes. This should no longer be used in new code and may be marked obsolete in the future.
    /// </summary>
    public interface IReportPreview
    {
        /// <summary>
        /// Only Title and Comment are settable. The dates, users, counts and type are read-only
        /// through this contract.
        /// </summary>
        string Title { get; set; }
        DateTime CreatedDate { get; }
        string CreationUser { get; }
        DateTime ModifiedDate { get; }
        string LastModifiedUser { get; }
        int SeriesCount { get; }
        string Comment { get; set; }
        string Type { get; }
        /// <summary>
        /// Unwraps the report from stored in the preview object.
        /// </summary>
        /// <returns></returns>
        MTReport GetReport();

        bool IsSigned { get; }
        Signature SignedUser { get; }
    }
} // end namespace
