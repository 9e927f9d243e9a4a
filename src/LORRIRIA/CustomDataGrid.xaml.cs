/*
 * Extends the themed data grid so that column layout, selection gestures, drag-and-drop and column
 * visibility are kept in sync with a ColumnInfo collection and a semicolon-separated
 * VisibleColumns string. Layout changes made in the UI (a reorder, a width drag ended by a left
 * mouse release, a sort after a header click) go through SaveColumnInfo, which rebuilds the
 * collection and raises ColumnInfoChanged. Setting ColumnInfo or a non-null ItemsSource runs
 * ApplyColumnInfo, which pushes the saved layout back onto the columns and refreshes
 * VisibleColumns. Changing VisibleColumns sets each column's visibility and its header
 * context-menu check, then saves again. The mouse overrides share several flags, so press, move,
 * selection change and release must be read together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.DataGrid;

namespace LORRIRIA
{
	/// <summary>
	/// CustomDataGrid class.
	/// </summary>
	public partial class CustomDataGrid : ThemedDataGrid
	{
		/// <summary>
		/// EmptyContent instance.
		/// </summary>
		public static readonly DependencyProperty EmptyContentProperty
			= DependencyProperty.Register("EmptyContent", typeof(object), typeof(CustomDataGrid), new PropertyMetadata(null));

		/// <summary>
		/// VisibleColumns instance.
		/// </summary>
		public static readonly DependencyProperty VisibleColumnsProperty
			= DependencyProperty.Register("VisibleColumns", typeof(string), typeof(CustomDataGrid), new PropertyMetadata(string.Empty, OnVisibleColumnsChanged));

		/// <summary>
		/// Pointer position of the last press, relative to the grid; it is the origin for the drag
		/// threshold and is compared in OnSelectionChanged to detect movement.
		/// </summary>
		private Point _lastGridMouseDown;
		/// <summary>
		/// True only when the last preview press landed on a row; OnMouseLeave clears it, which
		/// stops a drag from starting.
		/// </summary>
		private bool allowDrag;
		/// <summary>
		/// Set when a press lands on an unselected row, so the Ctrl branch in OnPreviewMouseUp does
		/// not deselect the row that the same click just selected; the finally block there resets
		/// it.
		/// </summary>
		private bool justSelected;
		/// <summary>
		/// Set by every width change and consumed on the next left release, so a resize is saved
		/// once when it ends rather than at each width step.
		/// </summary>
		private bool inWidthChange;
		/// <summary>
		/// Set when the left button is released over a column header; the sort-direction handler
		/// saves only while it is set, so sort changes not preceded by a header click are not
		/// saved.
		/// </summary>
		private bool isPossibleSortChange;
		/// <summary>
		/// Replaced directly by SaveColumnInfo, bypassing the setter, so saving never re-applies
		/// the layout.
		/// </summary>
		private ObservableCollection<ColumnInfo> columnInfo;
		/// <summary>
		/// Header context menu holding one checkable item per column, tagged with that column's
		/// header resource.
		/// </summary>
		private ContextMenu theContextMenu;

		/// <summary>
		/// ColumnInfoChanged event handling.
		/// </summary>
		public event EventHandler ColumnInfoChanged;
		/// <summary>
		/// False from a handled preview press until the next preview release; during that span
		/// OnSelectionChanged removes added items if the pointer has moved.
		/// </summary>
		private bool allowSelectionChange = true;

		/// <summary>
		/// Makes the initial visibility sync in ArrangeOverride run only the first time the header
		/// presenter is found.
		/// </summary>
		private bool oneTime = true;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public CustomDataGrid()
		{
			InitializeComponent();
			this.theContextMenu = new ContextMenu();
		}

		/// <summary>
		/// Gets the column header context menu.
		/// </summary>
		public ContextMenu Context { get { return this.theContextMenu; } }

		/// <summary>
		/// Gets or sets ColumnInfo.
		/// </summary>
		internal ObservableCollection<ColumnInfo> ColumnInfo
		{
			get
			{
				return this.columnInfo;
			}
			set
			{
				// Reference comparison: assigning the same collection instance again does not
				// re-apply it.
				if (this.columnInfo != value)
				{
					this.columnInfo = value;
					this.ApplyColumnInfo();
				}
			}
		}

		/// <summary>
		/// Gets or sets EmptyContent.
		/// </summary>
		public object EmptyContent
		{
			get
			{
				return this.GetValue(CustomDataGrid.EmptyContentProperty);
			}
			set
			{
				this.SetValue(CustomDataGrid.EmptyContentProperty, value);
			}
		}

		// Called when the ColumnInfo property changes
		private void OnColumnInfoChanged()
		{
			// Copied to a local so the null check and the call use the same delegate.
			EventHandler handler = this.ColumnInfoChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// OnInitialized method.
		/// </summary>
		/// <param name="e">EventArgs parameter.</param>
		protected override void OnInitialized(EventArgs e)
		{
			// From here on, adding a column creates its header menu item and removing one deletes
			// it.
			this.Columns.CollectionChanged += this.Columns_CollectionChanged;

			// When the DataGrid loads, subscribe to individual column events
			EventHandler sortDirectionChangedHandler = delegate
			{
				if (this.isPossibleSortChange)
				{
					this.SaveColumnInfo();
				}

				this.isPossibleSortChange = false;
			};

			EventHandler widthPropertyChangedHandler = delegate
			{
				this.inWidthChange = true;
			};

			// Property descriptors allow value-changed handlers on each column instance, since
			// DataGridColumn exposes no change events for these properties.
			DependencyPropertyDescriptor sortDirectionPropertyDescriptor
				= DependencyPropertyDescriptor.FromProperty(DataGridColumn.SortDirectionProperty, typeof(DataGridColumn));
			DependencyPropertyDescriptor widthPropertyDescriptor
				= DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));

			// Only columns present at Loaded are hooked; Unloaded removes the same delegates, so
			// repeated load and unload cycles do not stack handlers.
			this.Loaded += delegate
			{
				foreach (DataGridColumn column in this.Columns)
				{
					sortDirectionPropertyDescriptor.AddValueChanged(column, sortDirectionChangedHandler);
					widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
				}
			};

			// When the DataGrid unloads, unsubscribe from individual column events
			this.Unloaded += delegate
			{
				foreach (DataGridColumn column in this.Columns)
				{
					sortDirectionPropertyDescriptor.RemoveValueChanged(column, sortDirectionChangedHandler);
					widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);
				}
			};

			base.OnInitialized(e);
		}

		/// <summary>
		/// OnItemsSourceChanged
		/// </summary>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			// A new source gets the saved sort and layout; the selection is cleared for every
			// change, including to null.
			if (newValue != null)
			{
				this.ApplyColumnInfo();
			}

			this.SelectedItems.Clear();
		}

		// Get column info from the UI
		private void SaveColumnInfo()
		{
			// If it's too early to capture
			if (!this.IsInitialized || !this.IsLoaded)
			{
				return;
			}

			this.columnInfo = new ObservableCollection<ColumnInfo>(this.Columns.Select(col => new ColumnInfo(col)));
			this.OnColumnInfoChanged();
		}

		// Apply column info to the UI
		private void ApplyColumnInfo()
		{
			if (this.columnInfo == null)
			{
				return;
			}

			// Cleared first so that only the sort descriptions added by each Apply call remain.
			this.Items.SortDescriptions.Clear();
			foreach (ColumnInfo info in this.columnInfo.OrderBy(c => c.DisplayIndex)) // placed from the left: moving a column shifts those between
			{
				// Per-iteration copy captured by the lambda below; columns are matched by their
				// header resource string, and saved entries with no matching column are skipped.
				ColumnInfo i = info;
				DataGridColumn column = this.Columns
					.Where(col => i.Header.Equals(DataGridColumnHeaderResource.GetHeaderResource(col))).FirstOrDefault();
				if (column == null)
				{
					continue;
				}

				info.Apply(column, this.Columns.Count, this.Items.SortDescriptions);
			}

			// Sets VisibleColumns from the resulting visibility; if the string changes, the change
			// callback applies it and saves the layout again.
			this.PopulateVisibleColumns();
		}

		/// <summary>
		/// DataGrid Events
		/// </summary>
		protected override void OnColumnHeaderDragDelta(DragDeltaEventArgs e)
		{
			// Auto-scrolls while a header is dragged: within 50 px of either edge, each drag delta
			// moves the view 5 px toward that edge.
			Point position = Mouse.GetPosition(this);
			ScrollViewer scroll = this.FindChild<ScrollViewer>();

			if (position.X > this.RenderSize.Width - 50)
			{
				scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + 5);
			}

			if (position.X < 50)
			{
				scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset - 5);
			}

			base.OnColumnHeaderDragDelta(e);
		}

		/// <summary>
		/// OnColumnReordered method.
		/// </summary>
		protected override void OnColumnReordered(DataGridColumnEventArgs e)
		{
			this.SaveColumnInfo();
			base.OnColumnReordered(e);
		}

		/// <summary>
		/// Callback method for OnKeyDown event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Home and End run after the base handling. Shift+Home with index 3 selected sets
			// index 0 and adds items 1 to 3; Shift+End with 10 items and index 6 sets index 9 and
			// adds 8, 7, 6. With no selection (index -1), Shift+End selects every item.
			base.OnKeyDown(e);
			if (this.Items.Count == 0)
			{
				return;
			}

			if (e.Key == Key.Home)
			{
				if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
				{
					int index = this.SelectedIndex;
					this.SelectedIndex = 0;
					// Begin and End bracket the additions so they apply as one selection update.
					this.BeginUpdateSelectedItems();
					for (int i = 1; i <= index && i < this.Items.Count; ++i)
					{
						this.SelectedItems.Add(this.Items[i]);
					}

					this.EndUpdateSelectedItems();
				}
				else
				{
					this.SelectedIndex = 0;
				}

				this.ScrollIntoView(this.Items[0]);
			}
			else if (e.Key == Key.End)
			{
				if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
				{
					int index = this.SelectedIndex;
					this.SelectedIndex = this.Items.Count - 1;
					this.BeginUpdateSelectedItems();
					for (int i = this.Items.Count - 2; i >= index && i >= 0; --i)
					{
						this.SelectedItems.Add(this.Items[i]);
					}

					this.EndUpdateSelectedItems();
				}
				else
				{
					this.SelectedIndex = this.Items.Count - 1;
				}

				this.ScrollIntoView(this.Items[this.Items.Count - 1]);
			}
		}

		/// <summary>
		/// OnPreviewMouseDown method.
		/// </summary>
		/// <param name="e">MouseButtonEventArgs parameter.</param>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			this._lastGridMouseDown = e.GetPosition(this);

			// Finds the row that contains the clicked element; presses on headers or on empty
			// space give null and disable dragging.
			DataGridRow row = ItemsControl.ContainerFromElement(this, e.OriginalSource as DependencyObject) as DataGridRow;
			if (row == null)
			{
				this.allowDrag = false;
				return;
			}

			this.allowDrag = true;
			if (row.IsSelected)
			{
				// A single click on a row within a multi-selection is swallowed so the whole
				// selection can be dragged; a plain left release later narrows the selection to
				// that row.
				if (e.ClickCount == 1 && this.SelectedItems.Count > 1)
				{
					row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					e.Handled = true;
					return;
				}
			}
			else
			{
				this.justSelected = true;
				// A right click on an unselected row with no modifiers replaces the selection with
				// that row; with any modifier the click is swallowed.
				if (this.SelectedItems.Count > 0
					&& e.ChangedButton == System.Windows.Input.MouseButton.Right)
				{
					if (Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None)
					{
						this.SelectedItems.Clear();
						this.SelectedIndex = this.Items.IndexOf(row.Item);
						row.IsSelected = true;
					}
					else
					{
						e.Handled = true;
						return;
					}
				}
			}

			// Focuses the grid, lets the base select, then blocks further additions until the
			// release.
			this.Focus();

			base.OnPreviewMouseDown(e);
			this.allowSelectionChange = false;
		}

		/// <summary>
		/// OnPreviewMouseUp method.
		/// </summary>
		/// <param name="e">MouseButtonEventArgs parameter.</param>
		protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			try
			{
				// Re-enabled first so that every return path leaves selection changes allowed.
				this.allowSelectionChange = true;
				if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
				{
					return;
				}

				// A width drag is complete on release, so the layout is saved here.
				if (this.inWidthChange)
				{
					this.SaveColumnInfo();
					this.inWidthChange = false;
				}

				HitTestResult result = VisualTreeHelper.HitTest(this, e.GetPosition(this));
				if (result == null)
				{
					return;
				}

				// The sort-direction handler that may fire after this release will then save.
				if (result.VisualHit.FindParent<DataGridColumnHeader>() != null)
				{
					this.isPossibleSortChange = true;
				}

				DataGridRow row = ItemsControl.ContainerFromElement(this, result.VisualHit) as DataGridRow;
				if (row == null)
				{
					return;
				}

				// A plain click selects only this row and makes it current; Ctrl-click on a
				// selected row deselects it, unless this same press had just selected it.
				if (Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None)
				{
					this.SelectedItems.Clear();
					row.IsSelected = true;
					this.SelectedIndex = this.Items.IndexOf(row.Item);
					this.CurrentItem = this.SelectedItem;
				}
				else if (!this.justSelected && Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control && row.IsSelected)
				{
					row.IsSelected = !row.IsSelected;
				}
			}
			finally
			{
				// Runs on every return path, so the flag never outlives one click.
				this.justSelected = false;
				base.OnPreviewMouseUp(e);
			}
		}

		/// <summary>
		/// OnSelectionChanged method.
		/// </summary>
		/// <param name="e">SelectionChangedEventArgs parameter.</param>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			// While the button is held and the pointer has moved from the press point, newly added
			// items are removed, so dragging across rows does not extend the selection.
			if (!this.allowSelectionChange && _lastGridMouseDown != Mouse.GetPosition(this))
			{
				foreach (object row in e.AddedItems)
				{
					this.SelectedItems.Remove(row);
				}
			}
		}

		/// <summary>
		/// Callback method for OnMouseUp event.
		/// </summary>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			this.ReleaseMouseCapture();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Callback method for OnMouseDown event.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			this._lastGridMouseDown = e.GetPosition(this);
			// Captured on press and released on mouse up or just before a drag starts.
			Mouse.Capture(this);
			base.OnMouseDown(e);
		}

		/// <summary>
		/// OnMouseMove method.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Thumb sources (column resize grips) never start a row drag, and neither does
			// anything while Security.Secure.IsTrialExpired is true.
			if (e.OriginalSource is Thumb || Security.Secure.IsTrialExpired)
			{
				return;
			}

			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (this.allowDrag)
				{
					Point position = e.GetPosition(this);
					Vector diff = this._lastGridMouseDown - position;
					// Uses the system drag thresholds, measured from the last press point.
					if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance
						|| Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
					{
						if (this.SelectedItems.Count > 0)
						{
							// Snapshot of the selection; the data format is the runtime type of
							// the first item and the only allowed effect is Move.
							object[] data = new object[this.SelectedItems.Count];
							this.SelectedItems.CopyTo(data, 0);

							if (data.ArrayAny())
							{
								this.ReleaseMouseCapture();
								DataObject dataObject = new DataObject(data[0].GetType(), data);
								DragDrop.DoDragDrop(this, dataObject, System.Windows.DragDropEffects.Move);
							}
						}
					}
				}
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// OnMouseLeave
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			this.allowDrag = false;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// OnItemsChanged
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			// After a removal, keyboard focus moves to a row near the removed position. For 6
			// items losing index 4, index 4 (the former fifth item) is tried first, then 5 (now
			// out of range), then 3. ContainerFromIndex returns null for rows without a generated
			// container, so each candidate is checked.
			if (e.Action ==
					System.Collections.Specialized.NotifyCollectionChangedAction.Remove && this.Items.Count > 0)
			{
				DataGridRow row = null;
				if ((e.NewStartingIndex) >= 0)
				{
					DataGridRow temp = this.ItemContainerGenerator.ContainerFromIndex(e.NewStartingIndex) as DataGridRow;
					if (temp != null)
					{
						row = temp;
						row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
					}
				}

				if (e.OldStartingIndex >= 0 && e.OldStartingIndex < this.Items.Count)
				{
					DataGridRow temp = this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex) as DataGridRow;
					if (temp != null)
					{
						row = temp;
						row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
						return;
					}
				}

				if ((e.OldStartingIndex + 1) < this.Items.Count)
				{
					if ((row = this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex + 1) as DataGridRow) != null)
					{
						row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
						return;
					}
				}

				if ((e.OldStartingIndex - 1) >= 0)
				{
					if ((row = this.ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex - 1) as DataGridRow) != null)
					{
						row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
					}
				}
			}
		}

		/// <summary>
		/// Semicolon-joined header resources of every column added, newest first.
		/// </summary>
		private string AllColumnsHeaders { get; set; }

		/// <summary>
		/// ArrangeOverride
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// The presenter comes from the template and may be missing early, so the menu is
			// attached on each arrange once it exists.
			DataGridColumnHeadersPresenter presenter = this.FindChild<DataGridColumnHeadersPresenter>();
			if (presenter != null)
			{
				ContextMenuService.SetContextMenu(presenter, this.theContextMenu);
				if (this.oneTime)
				{
					this.oneTime = false;
					// With no value, it is derived from current visibility; otherwise it is set to
					// null and back, because setting an unchanged dependency property value raises
					// no callback, and the callback ignores null.
					if (string.IsNullOrEmpty(this.VisibleColumns))
					{
						this.PopulateVisibleColumns();
					}
					else
					{
						string temp = this.VisibleColumns;
						this.VisibleColumns = null;
						this.VisibleColumns = temp;
					}
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		private void PopulateVisibleColumns()
		{
			string visibleHeaders = string.Empty;
			foreach (var col in this.Columns.Where(a => a.Visibility == Visibility.Visible))
			{
				// Each header is appended with a leading separator, so visible columns A and B
				// give ";A;B".
				visibleHeaders = string.Format("{0};{1}", visibleHeaders, DataGridColumnHeaderResource.GetHeaderResource(col));
			}

			this.VisibleColumns = visibleHeaders;
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			// Empty entries produced by leading or trailing separators are dropped before editing.
			List<string> showTheseColumns = this.VisibleColumns.Split(';').ToList();
			string clickedHeader = menuItem.Tag.ToString();

			for (int i = 0; i < showTheseColumns.Count; i++)
			{
				if (showTheseColumns[i] == string.Empty)
				{
					showTheseColumns.RemoveAt(i);
				}
			}

			// A checkable item has already toggled IsChecked when Click fires. Unchecking removes
			// the header only if another entry remains; the change callback then resets every
			// check from the resulting string.
			if (menuItem.IsChecked)
			{
				showTheseColumns.Add(clickedHeader);
			}
			else if (showTheseColumns.Contains(clickedHeader) && showTheseColumns.Count > 1)
			{
				showTheseColumns.Remove(clickedHeader);
			}

			string strVisibleColumns = string.Empty;
			foreach (string visibleCol in showTheseColumns)
			{
				// Builds the string in reverse with a trailing separator, so [A, B] gives "B;A;";
				// only membership is used later, so the order has no effect.
				strVisibleColumns = string.Format("{0};{1}", visibleCol, strVisibleColumns);
			}

			this.VisibleColumns = strVisibleColumns;
		}

		private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Removal deletes the menu item whose Tag equals the column's header resource; actions
			// other than Remove and Add are ignored.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				foreach (DataGridColumn column in e.OldItems.OfType<DataGridColumn>())
				{
					string resourceToRemove = DataGridColumnHeaderResource.GetHeaderResource(column);
					var checkedColumnDelete = this.theContextMenu.Items.OfType<MenuItem>().FirstOrDefault(a => object.Equals(a.Tag, resourceToRemove));
					if (checkedColumnDelete == null)
					{
						continue;
					}

					this.theContextMenu.Items.Remove(checkedColumnDelete);
				}

				return;
			}
			else if (e.Action != NotifyCollectionChangedAction.Add)
			{
				return;
			}

			// Only the first new column is handled; its menu item starts checked if the column is
			// visible, and its text is bound to a localized key built from the header.
			DataGridColumn col = e.NewItems[0] as DataGridColumn;
			string currentHeader = DataGridColumnHeaderResource.GetHeaderResource(col);
			this.AllColumnsHeaders = string.Format("{0};{1}", DataGridColumnHeaderResource.GetHeaderResource(col), this.AllColumnsHeaders);

			MenuItem checkedColumn = new MenuItem();
			checkedColumn.IsCheckable = true;
			checkedColumn.IsChecked = col.Visibility == Visibility.Visible;
			checkedColumn.Click += this.MenuItem_Click;
			checkedColumn.Tag = currentHeader;
			LocalizationHelpers.BindLocalizedStringToObject(checkedColumn, "MainWindow:DataGridColumnHeaders:" + currentHeader, "AppLocalize");
			this.theContextMenu.Items.Add(checkedColumn);
		}

		/// <summary>
		/// Gets or sets VisibleColumns.
		/// </summary>
		public string VisibleColumns
		{
			get
			{
				return (string)this.GetValue(CustomDataGrid.VisibleColumnsProperty);
			}
			set
			{
				this.SetValue(CustomDataGrid.VisibleColumnsProperty, value);
			}
		}

		// Property changed callback
		private static void OnVisibleColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((CustomDataGrid)d).VisibleColumnsChanged(e);
		}

		// Called when the VisibleColumns property changes
		private void VisibleColumnsChanged(DependencyPropertyChangedEventArgs e)
		{
			// Null values, such as the one ArrangeOverride sets, do nothing. If no current
			// column's header is in the list, visibility is left unchanged, for example when the
			// string is set before any matching columns exist.
			if (e.NewValue != null)
			{
				string[] showTheseColumns = e.NewValue.ToString().Split(';');
				if (!this.Columns.Any(c => showTheseColumns.Contains(DataGridColumnHeaderResource.GetHeaderResource(c))))
				{
					return;
				}

				foreach (DataGridColumn col in this.Columns)
				{
					string header = DataGridColumnHeaderResource.GetHeaderResource(col);
					if (showTheseColumns.Contains(header))
					{
						col.Visibility = Visibility.Visible;
					}
					else
					{
						col.Visibility = Visibility.Collapsed;
					}
				}

				if (this.theContextMenu != null)
				{
					// Every item is a MenuItem because Columns_CollectionChanged is the only code
					// that adds items.
					foreach (MenuItem menuItem in this.theContextMenu.Items)
					{
						string clickedHeader = menuItem.Tag.ToString();
						if (showTheseColumns.Contains(clickedHeader))
						{
							menuItem.IsChecked = true;
						}
						else
						{
							menuItem.IsChecked = false;
						}
					}
				}

				// The new visibility is saved as part of the layout; this is skipped until the
				// grid is loaded.
				this.SaveColumnInfo();
			}
		}
	}
}
