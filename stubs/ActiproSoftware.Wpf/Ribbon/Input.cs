// Stand-in for ActiproSoftware's WPF ribbon: commands with their user-interface text and images,
// and the parameters that ribbon controls pass to them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The label, images and screen tip that ribbon controls show for a command.
    /// </summary>
    public class RibbonCommandUIProvider : DependencyObject
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register("ScreenTipDescription", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register("ScreenTipFooter", typeof(string), typeof(RibbonCommandUIProvider));

        public RibbonCommandUIProvider(string label = null, string imageSourcePath = null, string screenTipDescription = null)
            : this(label, imageSourcePath, imageSourcePath, screenTipDescription)
        {
        }

        internal RibbonCommandUIProvider(string label, string imageSourceLargePath, string imageSourceSmallPath, string screenTipDescription)
        {
            Label = label;
            ImageSourceLarge = LoadImage(imageSourceLargePath);
            ImageSourceSmall = LoadImage(imageSourceSmallPath);
            ScreenTipDescription = screenTipDescription;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ImageSource ImageSourceLarge
        {
            get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
            set { SetValue(ImageSourceLargeProperty, value); }
        }

        public ImageSource ImageSourceSmall
        {
            get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
        }

        public string ScreenTipDescription
        {
            get { return (string)GetValue(ScreenTipDescriptionProperty); }
            set { SetValue(ScreenTipDescriptionProperty, value); }
        }

        public string ScreenTipFooter
        {
            get { return (string)GetValue(ScreenTipFooterProperty); }
            set { SetValue(ScreenTipFooterProperty, value); }
        }

        /// <summary>
        /// Loads an image from an absolute or application-relative path; null when there is none.
        /// </summary>
        private static ImageSource LoadImage(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var uri = new Uri(path, UriKind.RelativeOrAbsolute);
            if (!uri.IsAbsoluteUri)
                uri = new Uri(new Uri("pack://application:,,,/"), path);
            try
            {
                return BitmapFrame.Create(uri);
            }
            catch (Exception ex) when (ex is IOException || ex is NotSupportedException || ex is UriFormatException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The user-interface providers of commands that are not ribbon commands.
    /// </summary>
    public static class RibbonCommandUIManager
    {
        private static readonly Dictionary<ICommand, RibbonCommandUIProvider> providers = new Dictionary<ICommand, RibbonCommandUIProvider>();

        public static void Register(ICommand command, RibbonCommandUIProvider provider)
        {
            providers[command] = provider;
        }

        public static RibbonCommandUIProvider GetUIProvider(ICommand command)
        {
            if (command is RibbonCommand ribbonCommand)
                return ribbonCommand.UIProvider;
            return command != null && providers.TryGetValue(command, out var provider) ? provider : null;
        }
    }

    /// <summary>
    /// A routed command that carries its label, images and screen tip.
    /// </summary>
    public class RibbonCommand : RoutedUICommand
    {
        public RibbonCommand(string name, Type ownerType)
            : this(name, ownerType, null, null, null, null)
        {
        }

        public RibbonCommand(string name, Type ownerType, string label, string imageSourceLargePath, string imageSourceSmallPath, string keyTipAccessText)
            : base(label ?? name, name, ownerType)
        {
            UIProvider = new RibbonCommandUIProvider(string.IsNullOrEmpty(label) ? name : label, imageSourceLargePath, imageSourceSmallPath, null);
            KeyTipAccessText = keyTipAccessText;
        }

        public RibbonCommandUIProvider UIProvider { get; }

        public string KeyTipAccessText { get; set; }

        public string Label
        {
            get { return UIProvider.Label; }
            set { UIProvider.Label = value; }
        }

        public string ScreenTipDescription
        {
            get { return UIProvider.ScreenTipDescription; }
            set { UIProvider.ScreenTipDescription = value; }
        }

        public string ScreenTipFooter
        {
            get { return UIProvider.ScreenTipFooter; }
            set { UIProvider.ScreenTipFooter = value; }
        }
    }

    /// <summary>
    /// A command parameter through which a command's CanExecute handler sets whether a control is checked.
    /// </summary>
    public interface ICheckableCommandParameter
    {
        bool Handled { get; set; }

        bool? IsChecked { get; set; }
    }

    public class CheckableCommandParameter : ICheckableCommandParameter
    {
        public bool Handled { get; set; }

        public bool? IsChecked { get; set; }
    }

    /// <summary>
    /// What a value command parameter asks: to preview a value, to restore the value before the
    /// preview, or to apply a value.
    /// </summary>
    public enum ValueCommandParameterAction
    {
        Apply,
        Preview,
        Restore
    }

    /// <summary>
    /// A command parameter with a value to apply or preview; the CanExecute handler returns the
    /// current value in <see cref="UpdatedValue"/>.
    /// </summary>
    public class ValueCommandParameter<T>
    {
        public ValueCommandParameterAction Action { get; set; }

        public T Value { get; set; }

        public T PreviewValue { get; set; }

        public T UpdatedValue { get; set; }

        public bool Handled { get; set; }
    }

    public class BrushValueCommandParameter : ValueCommandParameter<Brush>
    {
    }
}
