using LORRIRIA.Reports.Graph;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// A DataTemplateSelector implementation that holds a resource dictionary for its templates
    /// </summary>
    public abstract class ResourceTemplateSelector : DataTemplateSelector
    {
        #region Private Fields

        /// <summary>
        /// Derived selectors look up their templates here. This class never fills it, so it stays
        /// null until assigned.
        /// </summary>
        private ResourceDictionary resources;

        #endregion

        #region Public Properties

        /// <summary>
        /// Resources
        /// </summary>
        public ResourceDictionary Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        #endregion
    }
}
