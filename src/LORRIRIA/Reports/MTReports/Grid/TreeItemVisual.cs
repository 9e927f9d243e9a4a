using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Dependency property object for the <see cref="TreeViewItem"/> class.
    /// </summary>
    public class TreeItemVisual
    {
        /// <summary>
        /// Defines if the TreeViewItem is currently a drag/drop target.
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty =
                    DependencyProperty.RegisterAttached("IsDragOver", typeof(bool), typeof(TreeItemVisual),
                    new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gets the value of <see cref="IsDragOverProperty"/> from the given <see cref="TreeViewItem"/>.
        /// </summary>
        /// <param name="obj">Node to get the value.</param>
        /// <returns>Whether or not the <paramref name="obj"/> is a drag/drop target.</returns>
        public static bool GetIsDragOver(TreeViewItem obj)
        {
            // A node that was never set reads the registered default of false. The Get/Set pair
            // named after IsDragOver lets XAML use this as an attached property, and the parameter
            // type limits it to tree items.
            return (bool)obj.GetValue(IsDragOverProperty);
        }

        /// <summary>
        /// Sets the value of <see cref="IsDragOverProperty"/> from the given <see cref="TreeViewItem"/>.
        /// </summary>
        /// <param name="obj">Node to set the value.</param>
        /// <param name="value">Boolean value to bet.</param>
        public static void SetIsDragOver(TreeViewItem obj, bool value)
        {
            // The metadata has no Inherits flag, so the value stays on this node and is not passed
            // down to child items.
            obj.SetValue(IsDragOverProperty, value);
        }

    }
}
