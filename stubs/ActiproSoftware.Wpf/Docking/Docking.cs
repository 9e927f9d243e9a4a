// Stand-in for ActiproSoftware's WPF docking: a dock site hosting tool windows and document windows
// as tabs in containers, with the MDI host, workspace and split containers around them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking.Primitives;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public enum DockingMenuKind
    {
        Document,
        ToolWindow
    }

    /// <summary>
    /// Arguments of <see cref="DockSite.WindowContextMenu"/>: the window and the menu about to open.
    /// </summary>
    public class DockingMenuEventArgs : EventArgs
    {
        public DockingMenuEventArgs(DockingWindow window, DockingMenuKind kind, ContextMenu menu)
        {
            Window = window;
            Kind = kind;
            Menu = menu;
        }

        public DockingWindow Window { get; }

        public DockingMenuKind Kind { get; }

        public ContextMenu Menu { get; }
    }

    /// <summary>
    /// Hosts the docking windows: tool windows in tool window containers, document windows in the
    /// tabbed MDI host of its workspace.
    /// </summary>
    public class DockSite : ContentControl
    {
        public DockSite()
        {
            PrimaryDockHost = new DockHost(this);
            Loaded += (s, e) => RegisterDescendants();
        }

        public event EventHandler<DockingMenuEventArgs> WindowContextMenu;

        public ObservableCollection<DocumentWindow> DocumentWindows { get; } = new ObservableCollection<DocumentWindow>();

        public ObservableCollection<ToolWindow> ToolWindows { get; } = new ObservableCollection<ToolWindow>();

        public IEnumerable<DocumentWindow> Documents
        {
            get { return DocumentWindows; }
        }

        public DockHost PrimaryDockHost { get; }

        internal void RegisterDescendants()
        {
            foreach (var window in Descendants<DockingWindow>(this))
                window.DockSite = this;
        }

        internal void Register(DockingWindow window)
        {
            if (window is DocumentWindow document && !DocumentWindows.Contains(document))
                DocumentWindows.Add(document);
            else if (window is ToolWindow tool && !ToolWindows.Contains(tool))
                ToolWindows.Add(tool);
        }

        internal void OnWindowContextMenu(DockingMenuEventArgs e)
        {
            WindowContextMenu?.Invoke(this, e);
        }

        /// <summary>
        /// Gets the containers of the site, in the order of its logical tree.
        /// </summary>
        internal IList<DockingWindowContainerBase> Containers
        {
            get { return Descendants<DockingWindowContainerBase>(this).ToList(); }
        }

        /// <summary>
        /// Gets the MDI container that a newly opened document goes to, making one when there is none.
        /// </summary>
        internal TabbedMdiContainer GetDocumentContainer()
        {
            var host = PrimaryDockHost.MdiHost as TabbedMdiHost;
            TabbedMdiContainer container = host == null ? Containers.OfType<TabbedMdiContainer>().FirstOrDefault() : Descendants<TabbedMdiContainer>(host).FirstOrDefault();
            if (container == null)
            {
                container = new TabbedMdiContainer();
                if (host != null)
                    host.Child = container;
                else if (Content == null)
                    Content = container;
                else
                    throw new InvalidOperationException("The dock site has no tabbed MDI host for documents.");
            }
            return container;
        }

        internal static IEnumerable<T> Descendants<T>(DependencyObject element)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is T match)
                    yield return match;
                if (child is DependencyObject d)
                {
                    foreach (T descendant in Descendants<T>(d))
                        yield return descendant;
                }
            }
        }
    }

    /// <summary>
    /// The dock host of a site: gives its workspace and the MDI host in the workspace.
    /// </summary>
    public class DockHost
    {
        private readonly DockSite site;

        internal DockHost(DockSite site)
        {
            this.site = site;
        }

        public Workspace Workspace
        {
            get { return site.Content as Workspace ?? DockSite.Descendants<Workspace>(site).FirstOrDefault(); }
        }

        public object MdiHost
        {
            get { return Workspace?.Content; }
        }
    }

    /// <summary>
    /// The area of a dock site that holds the MDI host.
    /// </summary>
    public class Workspace : ContentControl
    {
    }

    /// <summary>
    /// Holds the tabbed MDI containers of the documents, alone or in a split container.
    /// </summary>
    public class TabbedMdiHost : Decorator
    {
    }

    /// <summary>
    /// Lays its children side by side (horizontal) or one above another (vertical): a child with its own width
    /// (height) takes it, the others share the rest equally.
    /// </summary>
    public class SplitContainer : Panel
    {
        public static readonly DependencyProperty OrientationProperty = StackPanel.OrientationProperty.AddOwner(typeof(SplitContainer), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Lays the slots out again.
        /// </summary>
        public void ResizeSlots()
        {
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double along = 0, across = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(Slot(child, availableSize));
                along += Orientation == Orientation.Horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                across = Math.Max(across, Orientation == Orientation.Horizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
            }
            return Orientation == Orientation.Horizontal ? new Size(along, across) : new Size(across, along);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double offset = 0;
            foreach (UIElement child in InternalChildren)
            {
                Size slot = Slot(child, finalSize);
                var origin = Orientation == Orientation.Horizontal ? new Point(offset, 0) : new Point(0, offset);
                child.Arrange(new Rect(origin, slot));
                offset += Orientation == Orientation.Horizontal ? slot.Width : slot.Height;
            }
            return finalSize;
        }

        private double OwnSize(UIElement child)
        {
            var element = child as FrameworkElement;
            return element == null ? double.NaN : Orientation == Orientation.Horizontal ? element.Width : element.Height;
        }

        private Size Slot(UIElement child, Size size)
        {
            var children = InternalChildren.Cast<UIElement>().ToList();
            int shared = Math.Max(1, children.Count(c => double.IsNaN(OwnSize(c))));
            double total = Orientation == Orientation.Horizontal ? size.Width : size.Height;
            double along = double.IsNaN(OwnSize(child)) ? Math.Max(0, total - children.Select(OwnSize).Where(s => !double.IsNaN(s)).Sum()) / shared : OwnSize(child);
            return Orientation == Orientation.Horizontal ? new Size(along, size.Height) : new Size(size.Width, along);
        }
    }

    /// <summary>
    /// A tab container of document windows.
    /// </summary>
    public class TabbedMdiContainer : DockingWindowContainerBase
    {
    }

    /// <summary>
    /// A tab container of tool windows.
    /// </summary>
    public class ToolWindowContainer : DockingWindowContainerBase
    {
    }

    /// <summary>
    /// A window of a dock site, shown as a tab of its container: its <see cref="Title"/> is the tab header.
    /// </summary>
    public abstract class DockingWindow : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DockingWindow), new PropertyMetadata((d, e) => ((DockingWindow)d).Header = ((string)e.NewValue)?.Replace("_", "__"))); // a tab reads _ as an access key
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(DockingWindow));
        private DockSite dockSite;
        private DockingWindowContainerBase lastContainer;

        protected DockingWindow()
        {
        }

        protected DockingWindow(DockSite dockSite)
        {
            DockSite = dockSite;
        }

        protected DockingWindow(DockSite dockSite, string serializationId, string title, ImageSource imageSource, object content)
            : this(dockSite)
        {
            SerializationId = serializationId;
            Title = title;
            ImageSource = imageSource;
            Content = content;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name that identifies the window in a saved layout (its Name when not set).
        /// </summary>
        public string SerializationId { get; set; }

        public bool CanAttach { get; set; } = true;

        public DockSite DockSite
        {
            get { return dockSite; }
            internal set
            {
                dockSite = value;
                dockSite?.Register(this);
            }
        }

        internal DockingWindowContainerBase Container
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as DockingWindowContainerBase; }
        }

        protected abstract DockingMenuKind MenuKind { get; }

        /// <summary>
        /// Opens the window where it was last, or in the document container for a document, and selects it.
        /// </summary>
        public void Activate()
        {
            if (Container == null)
            {
                DockingWindowContainerBase container = lastContainer?.Parent != null ? lastContainer : DockSite?.GetDocumentContainer();
                container?.Items.Add(this);
            }
            IsSelected = true;
            if (Content is UIElement element)
                element.Focus();
        }

        /// <summary>
        /// Takes the window out of its container; a document also leaves its dock site.
        /// </summary>
        public virtual void Close()
        {
            DockingWindowContainerBase container = Container;
            if (container != null)
            {
                lastContainer = container;
                container.Items.Remove(this);
            }
        }

        internal void MoveTo(DockingWindowContainerBase container, int index)
        {
            if (Container == container && container.Items.IndexOf(this) == Math.Min(index, container.Items.Count - 1))
                return; // taking out a container's only window would drop the emptied container from its split
            Container?.Items.Remove(this);
            container.Items.Insert(Math.Min(index, container.Items.Count), this);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            // Tool window tabs get no menu in this stub, unlike Actipro's dock site, which gives
            // them one with commands such as floating, docking, auto hide and closing.
            if (!this.IsFromOwnTree(e.OriginalSource) || this is ToolWindow)
                return; // a right-click in the window's content, which routes here as its logical parent, opens the content's own menu; nothing reopens a closed tool window
            var menu = new ContextMenu { PlacementTarget = this };
            AddMenuItem(menu, "Close", Close);
            AddMenuItem(menu, "Close All But This", () => CloseOthers(false));
            AddMenuItem(menu, "Close All", () => CloseOthers(true));
            if (this is DocumentWindow document)
                AddMenuItem(menu, "New Vertical Tab Group", document.MoveToNewVerticalContainer);
            DockSite?.OnWindowContextMenu(new DockingMenuEventArgs(this, MenuKind, menu));
            menu.IsOpen = true;
            e.Handled = true;
        }

        private static void AddMenuItem(ContextMenu menu, string header, Action action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (s, e) => action();
            menu.Items.Add(item);
        }

        private void CloseOthers(bool andThis)
        {
            foreach (var window in Container.Windows.Where(w => andThis || w != this).ToList())
                window.Close();
        }
    }

    /// <summary>
    /// A window of a document, opened in the tabbed MDI host.
    /// </summary>
    public class DocumentWindow : DockingWindow
    {
        public DocumentWindow()
        {
        }

        public DocumentWindow(DockSite dockSite)
            : base(dockSite)
        {
        }

        public DocumentWindow(DockSite dockSite, string serializationId, string title, ImageSource imageSource, object content)
            : base(dockSite, serializationId, title, imageSource, content)
        {
        }

        protected override DockingMenuKind MenuKind
        {
            get { return DockingMenuKind.Document; }
        }

        public override void Close()
        {
            base.Close();
            DockSite?.DocumentWindows.Remove(this);
        }

        /// <summary>
        /// Moves the window into a new MDI container beside the others.
        /// </summary>
        public void MoveToNewVerticalContainer()
        {
            DockingWindowContainerBase current = Container ?? DockSite?.GetDocumentContainer();
            if (current == null)
                return;
            var container = new TabbedMdiContainer();
            if (current.Parent is SplitContainer split && split.Orientation == Orientation.Horizontal)
                split.Children.Insert(split.Children.IndexOf(current) + 1, container);
            else if (current.Parent is Decorator host)
            {
                split = new SplitContainer();
                host.Child = split;
                split.Children.Add(current);
                split.Children.Add(container);
            }
            else
                return;
            IsSelected = false; // so that being selected in the new container is announced
            MoveTo(container, 0);
            IsSelected = true;
        }
    }

    /// <summary>
    /// A tool window, kept by its dock site when closed so that it can be opened again.
    /// </summary>
    public class ToolWindow : DockingWindow
    {
        public ToolWindow()
        {
        }

        public ToolWindow(DockSite dockSite)
            : base(dockSite)
        {
        }

        protected override DockingMenuKind MenuKind
        {
            get { return DockingMenuKind.ToolWindow; }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Primitives
{
    /// <summary>
    /// A tab control of docking windows; one left empty inside a split container leaves it.
    /// </summary>
    public abstract class DockingWindowContainerBase : TabControl
    {
        public IEnumerable<DockingWindow> Windows
        {
            get { return Items.OfType<DockingWindow>(); }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (Items.Count == 0 && Parent is SplitContainer split && split.Children.Count > 1)
                split.Children.Remove(this);
        }
    }
}
