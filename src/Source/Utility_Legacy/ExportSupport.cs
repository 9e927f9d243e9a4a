using System;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using MTCommon;

namespace LORRIRIA
{
    #region Helper Classes


    /// <summary>
    /// These are FLAGS - if more properties apply to a particular series, use "|" to concatinate the properties.
    /// When their is no guarantee of the presence of a certain property (for example serial no), use
    /// the "?" then ":" construct to insure some output
    /// </summary>
    [Flags]
    internal enum GraphNamingInclude
    {
        /// <summary>
        /// Model Name  (For example H22-001)
        /// </summary>
        Type = 0x1,

        /// <summary>
        /// Device Serial Number (example: 27683421)
        /// </summary>
        Serial = 0x2,

        /// <summary>
        /// Device Identification (example: Device-1)
        /// </summary>
        ID = 0x4,

        /// <summary>
        /// Download Date (example: 12/30/2009 8:13:49 PM)
        /// </summary>
        DownloadDate = 0x8
    }

    /// <summary>
    /// The graph naming method
    /// </summary>
    internal enum GraphNamingMethod
    {
        /// <summary>
        /// no graph name
        /// </summary>
        [LocalizableDescription("None", typeof(LORRIRIA.Properties.Resources))]
        None = 0,
        /// <summary>
        /// user is prompted
        /// </summary>
        [LocalizableDescription("Prompt", typeof(LORRIRIA.Properties.Resources))]
        Prompt = 1,
        /// <summary>
        /// a graph name is automatically generated
        /// </summary>
        [LocalizableDescription("Automatic", typeof(LORRIRIA.Properties.Resources))]
        Automatic = 2
    }

    /// <summary>
    /// Explicit values keep each member's number fixed if members are reordered or added. None
    /// stays 0, the default.
    /// </summary>
    internal enum CSVSymbolType
    {
        None = 0,
        Plus = 1,
        Cross = 2,
        Circle = 3,
        SolidCircle = 4,
        Square = 5,
        SolidSquare = 6,
        Diamond = 7,
        SolidDiamond = 8,
        UpTriangle = 9,
        SolidUpTriangle = 10,
        DownTriangle = 11,
        SolidDownTriangle = 12
    }

    /// <summary>
    /// Values run consecutively from None = 0. They are fixed explicitly, so inserting a member
    /// must not renumber the others.
    /// </summary>
    internal enum CSVFillStyle
    {
        None = 0,
        Solid = 1,
        Transparent = 2,
        HorizontalLine = 3,
        VerticalLine = 4,
        UpwardDiagonal = 5,
        DownwardDiagonal = 6,
        Cross = 7,
        DiagonalCross = 8
    }

    #endregion Helper Classes



} // end of namespace
