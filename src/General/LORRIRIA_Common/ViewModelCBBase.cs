using MTCommon;
using System.Windows.Input;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Provides common UI infrastructure and operations for View Models that use Commands.
    /// </summary>
    public abstract class ViewModelCBBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The bindings between UI and Commands.
        /// </summary>
        public CommandBindingCollection CommandBindings
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes bindings between UI and Commands.
        /// </summary>
        protected abstract void InitializeCommandBindings();

        /// <summary>
        /// Adds a bindings between UI and Commands.
        /// </summary>
        /// <param name="binding">The CommandBinding to be added.</param>
        protected void AddCommandBinding(CommandBinding binding)
        {
            // CommandBindings must already hold a collection here, or Add throws
            // NullReferenceException.
            CommandBindings.Add(binding);
        }
    }
}
