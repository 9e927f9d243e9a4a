using System.Linq;
using VelleNix;
using MTCommon;
using LORRIRIA.Security;
using MTControls;
using System.Windows;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Base class for the individual preferences user controls; this houses all the basic controls members. Child controls must override these properties and methods as needed.
    /// </summary>
    public abstract class PrefsVM : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Commits the preferences to the singleton UserPreference instance.
        /// </summary>
        public abstract void SaveChanges();

        /// <summary>
        /// Populates the UI with the data from the singleton UserPreference instance.
        /// </summary>
        public abstract void LoadSettings();
    }
} // end namespace
