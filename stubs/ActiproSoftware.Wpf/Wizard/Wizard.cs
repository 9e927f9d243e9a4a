// Stand-in for ActiproSoftware's WPF wizard: a wizard that shows one page at a time and moves
// back, next and to finish, raising the page selection events, and the Aero wizard window.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>
    /// How a page selection was asked for: by the Back or Next button, and whether it moves
    /// forward or back in page order.
    /// </summary>
    [Flags]
    public enum WizardPageSelectionFlags
    {
        None = 0,
        Back = 1,
        Next = 2,
        TraversedForward = 4,
        TraversedReverse = 8
    }

    /// <summary>
    /// The selection flags under the names that older callers use.
    /// </summary>
    public static class WizardSelectionFlags
    {
        public const WizardPageSelectionFlags Back = WizardPageSelectionFlags.Back;
        public const WizardPageSelectionFlags Next = WizardPageSelectionFlags.Next;
    }

    /// <summary>
    /// The selection flags under the names that older callers use.
    /// </summary>
    public static class WizardPageChangeSelectionFlags
    {
        public const WizardPageSelectionFlags Next = WizardPageSelectionFlags.Next;
    }

    /// <summary>
    /// Arguments of a page selection change; setting <see cref="Cancel"/> keeps the current page.
    /// </summary>
    public class WizardSelectedPageChangeEventArgs : RoutedEventArgs
    {
        public WizardSelectedPageChangeEventArgs(RoutedEvent routedEvent, WizardPage oldSelectedPage, WizardPage newSelectedPage, WizardPageSelectionFlags selectionFlags)
            : base(routedEvent)
        {
            OldSelectedPage = oldSelectedPage;
            NewSelectedPage = newSelectedPage;
            SelectionFlags = selectionFlags;
        }

        public WizardPage OldSelectedPage { get; }

        public WizardPage NewSelectedPage { get; }

        public WizardPageSelectionFlags SelectionFlags { get; }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A page of a wizard, with the state of the wizard buttons while it is shown.
    /// </summary>
    public class WizardPage : ContentControl
    {
        public static readonly RoutedEvent SelectingEvent = EventManager.RegisterRoutedEvent("Selecting", RoutingStrategy.Bubble, typeof(EventHandler<WizardSelectedPageChangeEventArgs>), typeof(WizardPage));
        public static readonly RoutedEvent UnselectingEvent = EventManager.RegisterRoutedEvent("Unselecting", RoutingStrategy.Bubble, typeof(EventHandler<WizardSelectedPageChangeEventArgs>), typeof(WizardPage));
        private string caption;
        private bool backButtonEnabled = true, nextButtonEnabled = true, cancelButtonEnabled = true;

        public event EventHandler<WizardSelectedPageChangeEventArgs> Selecting
        {
            add { AddHandler(SelectingEvent, value); }
            remove { RemoveHandler(SelectingEvent, value); }
        }

        public event EventHandler<WizardSelectedPageChangeEventArgs> Unselecting
        {
            add { AddHandler(UnselectingEvent, value); }
            remove { RemoveHandler(UnselectingEvent, value); }
        }

        public Wizard Wizard
        {
            get { return Parent as Wizard; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Wizard?.UpdateState(); }
        }

        /// <summary>
        /// Gets or sets the page (or the name of the page) that Next goes to, instead of the following one.
        /// </summary>
        public object NextPage { get; set; }

        /// <summary>
        /// Gets or sets the page (or the name of the page) that Back goes to, instead of the preceding one.
        /// </summary>
        public object PreviousPage { get; set; }

        public bool BackButtonEnabled
        {
            get { return backButtonEnabled; }
            set { backButtonEnabled = value; Wizard?.UpdateState(); }
        }

        public bool NextButtonEnabled
        {
            get { return nextButtonEnabled; }
            set { nextButtonEnabled = value; Wizard?.UpdateState(); }
        }

        public bool CancelButtonEnabled
        {
            get { return cancelButtonEnabled; }
            set { cancelButtonEnabled = value; Wizard?.UpdateState(); }
        }

        protected internal virtual void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            e.RoutedEvent = SelectingEvent;
            RaiseEvent(e);
        }

        protected internal virtual void OnUnselecting(WizardSelectedPageChangeEventArgs e)
        {
            e.RoutedEvent = UnselectingEvent;
            RaiseEvent(e);
        }
    }

    /// <summary>
    /// A wizard: its items are pages, shown one at a time with Back, Next, Finish and Cancel buttons.
    /// </summary>
    public class Wizard : ItemsControl
    {
        public static readonly RoutedEvent SelectedPageChangingEvent = EventManager.RegisterRoutedEvent("SelectedPageChanging", RoutingStrategy.Bubble, typeof(EventHandler<WizardSelectedPageChangeEventArgs>), typeof(Wizard));
        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent("Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));
        public static readonly RoutedEvent CancelEvent = EventManager.RegisterRoutedEvent("Cancel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        private static readonly ControlTemplate template = Templates.Parse(@"TargetType=""Control"">
            <DockPanel>
                <TextBlock x:Name=""PART_Caption"" DockPanel.Dock=""Top"" FontSize=""15"" Margin=""12,8"" TextWrapping=""Wrap"" />
                <StackPanel DockPanel.Dock=""Bottom"" Orientation=""Horizontal"" HorizontalAlignment=""Right"" Margin=""8"">
                    <Button x:Name=""PART_Back"" Content=""&lt; Back"" MinWidth=""75"" Margin=""4,0"" />
                    <Button x:Name=""PART_Next"" MinWidth=""75"" Margin=""4,0"" IsDefault=""True"" />
                    <Button x:Name=""PART_Finish"" Content=""Finish"" MinWidth=""75"" Margin=""4,0"" />
                    <Button x:Name=""PART_Cancel"" Content=""Cancel"" MinWidth=""75"" Margin=""4,0"" />
                </StackPanel>
                <ContentPresenter x:Name=""PART_Page"" Margin=""12,0"" />
            </DockPanel>");

        private WizardPage selectedPage;
        private string nextButtonText = "Next >";
        private TextBlock caption;
        private ContentPresenter presenter;
        private System.Windows.Controls.Button back, next, finish, cancel;

        public Wizard()
        {
            Template = template;
            KeyEventHandler escape = (s, e) =>
            {
                if (e.Key == Key.Escape && !e.Handled && cancel != null && cancel.IsEnabled) // Escape cancels, as the Cancel button, unless an open list took it
                {
                    e.Handled = true;
                    cancel.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            };
            Loaded += (s, e) =>
            {
                var window = Window.GetWindow(this); // the window's, as the keyboard may be on no page's box
                if (window != null)
                {
                    window.KeyDown -= escape;
                    window.KeyDown += escape;
                }
                if (selectedPage == null && Items.Count > 0)
                    SelectedPage = Items[0] as WizardPage;
            };
        }

        public event EventHandler<WizardSelectedPageChangeEventArgs> SelectedPageChanging
        {
            add { AddHandler(SelectedPageChangingEvent, value); }
            remove { RemoveHandler(SelectedPageChangingEvent, value); }
        }

        public event RoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }

        public event RoutedEventHandler Cancel
        {
            add { AddHandler(CancelEvent, value); }
            remove { RemoveHandler(CancelEvent, value); }
        }

        public WizardPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                // Before the wizard is shown its first page counts as selected, so moving on leaves that page.
                if (selectedPage == null && Items.Count > 0 && value != Items[0])
                    selectedPage = Items[0] as WizardPage;
                int from = Items.IndexOf(selectedPage), to = Items.IndexOf(value);
                Select(value, to > from ? WizardPageSelectionFlags.TraversedForward : WizardPageSelectionFlags.TraversedReverse);
            }
        }

        public string NextButtonText
        {
            get { return nextButtonText; }
            set { nextButtonText = value; UpdateState(); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            caption = (TextBlock)GetTemplateChild("PART_Caption");
            presenter = (ContentPresenter)GetTemplateChild("PART_Page");
            back = (System.Windows.Controls.Button)GetTemplateChild("PART_Back");
            next = (System.Windows.Controls.Button)GetTemplateChild("PART_Next");
            finish = (System.Windows.Controls.Button)GetTemplateChild("PART_Finish");
            cancel = (System.Windows.Controls.Button)GetTemplateChild("PART_Cancel");
            back.Click += (s, e) => Select(Target(selectedPage.PreviousPage, -1), WizardPageSelectionFlags.Back | WizardPageSelectionFlags.TraversedReverse);
            next.Click += (s, e) => Select(Target(selectedPage.NextPage, 1), WizardPageSelectionFlags.Next | WizardPageSelectionFlags.TraversedForward);
            finish.Click += (s, e) =>
            {
                finish.Focus(); // a box pressed Enter in gives up its text first
                RaiseEvent(new RoutedEventArgs(FinishEvent, this));
            };
            cancel.Click += (s, e) =>
            {
                RaiseEvent(new RoutedEventArgs(CancelEvent, this));
                Window.GetWindow(this)?.Close();
            };
            UpdateState();
        }

        /// <summary>
        /// Gets the page that an explicit target names, or the page at an offset from the selected one.
        /// </summary>
        private WizardPage Target(object explicitTarget, int offset)
        {
            if (explicitTarget is string name)
                explicitTarget = FindName(name);
            if (explicitTarget is WizardPage page)
                return page;
            int index = Items.IndexOf(selectedPage) + offset;
            return index >= 0 && index < Items.Count ? Items[index] as WizardPage : null;
        }

        /// <summary>
        /// Moves to a page unless the wizard's SelectedPageChanging, the old page's Unselecting or the
        /// new page's Selecting cancels.
        /// </summary>
        private void Select(WizardPage page, WizardPageSelectionFlags flags)
        {
            if (page == null || page == selectedPage)
                return;
            var e = new WizardSelectedPageChangeEventArgs(SelectedPageChangingEvent, selectedPage, page, flags);
            RaiseEvent(e);
            if (e.Cancel)
                return;
            if (selectedPage != null)
            {
                e.Handled = false;
                selectedPage.OnUnselecting(e);
                if (e.Cancel)
                    return;
            }
            e.Handled = false;
            page.OnSelecting(e);
            if (e.Cancel)
                return;
            selectedPage = page;
            UpdateState();
        }

        internal void UpdateState()
        {
            if (presenter == null)
                return;
            presenter.Content = selectedPage;
            caption.Text = selectedPage?.Caption;
            next.Content = nextButtonText;
            back.IsEnabled = selectedPage != null && selectedPage.BackButtonEnabled && Target(selectedPage.PreviousPage, -1) != null;
            next.IsEnabled = selectedPage != null && selectedPage.NextButtonEnabled && Target(selectedPage.NextPage, 1) != null;
            finish.IsEnabled = selectedPage != null && Target(selectedPage.NextPage, 1) == null;
            finish.IsDefault = finish.IsEnabled && !next.IsEnabled; // Enter finishes on the last page
            cancel.IsEnabled = selectedPage == null || selectedPage.CancelButtonEnabled;
        }
    }

    /// <summary>
    /// A wizard in the Aero style.
    /// </summary>
    public class AeroWizard : Wizard
    {
    }

    /// <summary>
    /// A window that hosts an Aero wizard.
    /// </summary>
    public class AeroWizardWindow : Window
    {
    }

    /// <summary>
    /// A command link button on a wizard page.
    /// </summary>
    public class CommandButton : System.Windows.Controls.Button
    {
    }
}
