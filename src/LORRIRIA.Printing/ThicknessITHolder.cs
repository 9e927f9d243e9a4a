using System.Windows;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// A page margin with its name, for the print settings.
    /// </summary>
    public class ThicknessITHolder : IconAndTextHolder
    {
        public Thickness Thickness { get; set; }
    }
}
