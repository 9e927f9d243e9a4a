/*
 * Builds a graph report around a DynamicDataDisplay ChartPlotter and keeps the report's view
 * state, selection and commands in step with that plotter. The blank, dataset and base-report
 * constructors run SetDefaults first, through InitializeDefaultGraph, and the deserialization
 * constructor runs it directly. SetDefaults creates the provider and annotation collections, the
 * normaliser, the plotter with its cursor, axis styling, viewport constraints and child graphs,
 * and a two-way binding between the viewport's visible rectangle and View. The other constructors
 * then call FinalizeInit to follow unit-view changes and clear _isInitializing. Most property
 * setters raise a change notification only when the value really differs, and several also mark
 * the report as last changed by the user.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid.Models;
using LORRIRIA.Security;
using MTControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Runtime.ExceptionServices;
using System.Windows.Threading;
using LogLevels = VelleNix.DebugLevel;
using VelleNix;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Graph
{
	public partial class MTGraph : MTReport
	{
		private LORRIRIA.Reports.Grid.Models.DataGraphProviderViewModel _aggregator;
		/// <summary>
		/// Created on first access and cached, so every caller shares one aggregator built with
		/// this graph as its owner.
		/// </summary>
		public LORRIRIA.Reports.Grid.Models.DataGraphProviderViewModel DGVAggregator { get { return _aggregator == null ? _aggregator = new LORRIRIA.Reports.Grid.Models.DataGraphProviderViewModel(this) : _aggregator; } }

		#region Public Properties

		/// <summary>
		/// Passes up the chart.
		/// </summary>
		public override object Content { get { return _chart; } }

		Brush _BackgroundBrush;
		/// <summary>
		/// Besides storing the brush, the setter paints the plotter's central grid, so _chart must
		/// already exist; SetDefaults creates the chart before its first assignment here, and the
		/// deserialization constructor calls SetDefaults before restoring this value.
		/// </summary>
		public Brush BackgroundBrush { get { return _BackgroundBrush; } set { if (value != _BackgroundBrush) { _BackgroundBrush = value; _chart.CentralGrid.Background = _BackgroundBrush; OnPropertyChanged("BackgroundBrush"); UpdateLastUser(); } } }

		public ObservableCollection<DataGraphProvider> Providers { get; set; }
		public ObservableCollection<GraphAnnotation> Annotations { get; set; }

		public int SelectedIndex { get; private set; }

		private DataGraphProvider _cursorGraph;
		/// <summary>
		/// Setting a provider marks its view selected; setting null clears the cursor and every
		/// child view's selection and then falls back to the first visible provider. Reading the
		/// property after assigning null can therefore return a provider, and it returns null only
		/// when no provider is visible.
		/// </summary>
		public DataGraphProvider SelectedGraph
		{
			get { return _cursorGraph; }
			set
			{
				if (_cursorGraph != value)
				{
					if (value == null)
					{
						_cursorGraph = null;
						_cursor.DeSelect();

						foreach (ViewStateBase item in Children)
						{
							item.IsSelected = false;
						}

						// The fallback provider's view is not marked selected here, unlike the
						// non-null branch.
						_cursorGraph = this.Providers.Where(a => a.Visible).FirstOrDefault();

                        UpdateSelectedGraph();
						OnPropertyChanged("SelectedGraph");
					}
					else
					{
						_cursorGraph = value;
						_cursorGraph.View.IsSelected = true;

                        UpdateSelectedGraph();
						OnPropertyChanged("SelectedGraph");
					}						
				}
			} 
		}


		private eMouseFunction _mouseFunction;
		/// <summary>
		/// The value is forwarded to the plotter's mouse navigation, which decides what dragging in
		/// the chart does.
		/// </summary>
		public eMouseFunction MouseFunction
		{
			get { return _mouseFunction; }
			set
			{
				if (value != _mouseFunction)
				{
					_mouseFunction = value;
					_chart.MouseNavigation.MouseFunction = _mouseFunction;

					OnPropertyChanged("MouseFunction");
				}
			}
		}

		private DataRect _View;
		/// <summary>
		/// Bound two-way to the viewport's visible rectangle in SetDefaults, so pans and zooms in
		/// the chart arrive through this setter.
		/// </summary>
		public DataRect View
		{
			get { return _View; }
			set
			{
				// A change is ignored only when the graph is locked and editable; a read-only
				// graph still follows the viewport even when locked. Example: IsLocked true and
				// IsReadOnly false rejects the change, while IsLocked true and IsReadOnly true
				// accepts it.
				if ((value != _View) && !(IsLocked && !IsReadOnly))
				{
					_View = value;
					OnPropertyChanged("View");

					// Read-only reports take view changes without being recorded as edited by the
					// current user.
					if (!IsReadOnly)
					{
						UpdateLastUser();
					}
				}
			}
		}

		/// <summary>
		/// Supplies the plotter's context menu through the binding set at the end of SetDefaults.
		/// </summary>
		private ObjectCollection _GraphCommands = new ObjectCollection();
		public ObjectCollection GraphCommands
		{
			get { return _GraphCommands; }
			set
			{
				if (value != _GraphCommands)
				{
					_GraphCommands = value;
					OnPropertyChanged("GraphCommands");
				}
			}
		}

		private ObjectCollection _HorizontalAxisCommands = new ObjectCollection();
		public ObjectCollection HorizontalAxisCommands
		{
			get { return _HorizontalAxisCommands; }
			set
			{
				if (value != _HorizontalAxisCommands)
				{
					_HorizontalAxisCommands = value;
					OnPropertyChanged("HorizontalAxisCommands");
				}
			}
		}

		MTNumericTicksProvider _ticksProvider = new MTNumericTicksProvider();

		public override ReportType Type { get { return ReportType.Graph; } }

		private bool isVerticalLocked;
		public bool IsVerticalLocked
		{
			get { return isVerticalLocked; }
			private set
			{
				if (isVerticalLocked != value)
				{
					isVerticalLocked = value;
					OnPropertyChanged("IsVerticalLocked");
				}
			}
		}

		private bool isHorizontalAutoscrolling;
		public bool IsHorizontalAutoscrolling
		{
			get { return isHorizontalAutoscrolling; }
			private set
			{
				if (isHorizontalAutoscrolling != value)
				{
					isHorizontalAutoscrolling = value;
					OnPropertyChanged("IsHorizontalAutoscrolling");
				}
			}
		}

		private List<AxisInfo> axes = new List<AxisInfo>();
		public IEnumerable<AxisInfo> Axes { get { return axes; } }

		private readonly ObservableCollection<ValueLine> _valueLines = new ObservableCollection<ValueLine>();
		public ObservableCollection<ValueLine> ValueLines { get { return _valueLines; } }

		private List<int> leftNums = new List<int>();
		private List<int> rightNums = new List<int>();

		internal GraphDatasetNormaliser Normaliser { get { return _normaliser; } }
		private GraphDatasetNormaliser _normaliser;

		/// <summary>
		///Returns the plotter object used to diplay the graph
		/// </summary>
		public Microsoft.Research.DynamicDataDisplay.ChartPlotter Chart { get { return _chart; } }
		private Microsoft.Research.DynamicDataDisplay.ChartPlotter _chart;
		private bool _chartLoaded = false;

		#endregion

		#region Variables
		/// <summary>
		/// Refers to the plotter's own mouse cursor graph; it is taken from _chart in SetDefaults.
		/// </summary>
		private Microsoft.Research.DynamicDataDisplay.Charts.Navigation.CursorCoordinateGraph _cursor;

		/// <summary>
		/// These temp fields hold values read by the deserialization constructor until the chart
		/// can apply them.
		/// </summary>
		private IList<DataGraphProvider> _tempDeserializationProviders = new ObservableCollection<DataGraphProvider>();
		private List<Tuple<AxisPlacement, int>> tempPlaces;
		private Rect _tempViewportWindow;
		private ValueLine[] _tempLines = new ValueLine[0];
		private readonly List<TimeMarkerLine> _timeLines = new List<TimeMarkerLine>();
		private AxisPlacement lastPlacement = AxisPlacement.Left;
		private bool _tempWasLocked;
		private TimeSpan? _graphTimeZoneOffset;
		private IEnumerable<Rect> _tempPlotterViews;
		private List<GraphAnnotationViewModel> annotationVMs;

		/// <summary>
		/// Stays true until the end of each non-deserializing constructor, and IsInitializing
		/// exposes it so the base report can tell construction apart from user edits.
		/// </summary>
		private bool _isInitializing = true;


		private ObservableCollection<CommandViewModel> _valueLineCommands;
		private ObservableCollection<CommandViewModel> _timeMarkerCollectionCommands;
		/// <summary>
		/// Set when the graph starts with at least one child, and cleared again for graphs built
		/// from saved channel settings.
		/// </summary>
		private bool doZoom;
		private bool _smallHeight;
		private double _hysteresisHeight;

		#endregion

		#region Constructors

		/// <summary>
		///MTGraph default empty constructor.
		/// </summary>
		internal MTGraph()
		{
			InitializeDefaultGraph();
			FinalizeInit();
			_isInitializing = false;
		}

		//MTGraph deserialization constructor.
		protected MTGraph(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{
			// The original lock state is kept in _tempWasLocked, and the graph is unlocked so the
			// View setter is not blocked while SetDefaults assigns the initial viewport.
			_tempWasLocked = this.IsLocked;
			if (_tempWasLocked)
				Unlock();
			SetDefaults();
			if (ctxt.State == StreamingContextStates.Persistence)
			{
				DebugOut.WriteLine(LogLevels.Debug, string.Format("Deserialize from persisted file occured."));
			}
			else
			{
				DebugOut.WriteLine(LogLevels.Debug, string.Format("Deserialize from cloud occured."));
			}
			GraphAnnotation[] tempAnnotationArray = null;
			// Walking the stored entries means names that are absent are simply skipped and the
			// defaults from SetDefaults remain.
			foreach (SerializationEntry entr in info)
			{
				switch (entr.Name)
				{
					case "BackgroundBrush":
						// The colour is stored as a packed RGBA Int32 and rebuilt into a solid
						// brush.
						BackgroundBrush = new SolidColorBrush(Microsoft.Research.DynamicDataDisplay.ColorHelper.FromRgba32(info.GetInt32("BackgroundBrush")));
						break;
					case "Providers":
						_tempDeserializationProviders = (IList<DataGraphProvider>)info.GetValue("Providers", typeof(IList<DataGraphProvider>));
						break;
					case "Visible":
						_tempViewportWindow = (Rect)info.GetValue("Visible", typeof(Rect));
						break;
					case "tempAxisRects":
						_tempPlotterViews = (IEnumerable<Rect>)info.GetValue("tempAxisRects", typeof(IEnumerable<Rect>));
						break;
					case "AxisPlacements":
						tempPlaces = (List<Tuple<AxisPlacement, int>>)info.GetValue("AxisPlacements", typeof(List<Tuple<AxisPlacement, int>>));
						break;
					case "Annotations":
						tempAnnotationArray = (GraphAnnotation[])info.GetValue("Annotations", typeof(GraphAnnotation[]));
						break;
					case "ValueLines":
						_tempLines = (ValueLine[])info.GetValue("ValueLines", typeof(ValueLine[]));
						break;
					case "VisibleTimeOffset":
						_graphTimeZoneOffset = (TimeSpan)info.GetValue(entr.Name, typeof(TimeSpan));
						break;
				}					
			}
			// Annotations are added one by one into the collection created by SetDefaults, so
			// Annotations_CollectionChanged runs for each of them.
			if (tempAnnotationArray != null)
			{
				foreach (var item in tempAnnotationArray)
				{
					Annotations.Add(item);
				}
			}
			tempAnnotationArray = null;
		}


		/// <summary>
		/// This is a temporary constructor for creating an MTGraph from a dataset.
		/// </summary>
		/// <param name="dataset">The dataset for this report</param>
		internal MTGraph(Dataset dataset)
		{

			InitializeDefaultGraph();

			AddDataset(dataset);

			// A dataset that yields no children leaves doZoom false.
			if (this.Children != null)
			{
				if (this.Children.Count > 0)
				{
					doZoom = true;

				}
			}

			FinalizeInit();

			_isInitializing = false;


		}

		//Constructor for an actual MTGraph from a base report.
		public MTGraph(LORRIRIA.Reports.MTReport baseReport)
		{
			InitializeDefaultGraph();

			if (baseReport != null)
			{
				// The graph takes over the base report's children, cooling flags and time marker
				// collections, then subscribes to the marker collections before copying the
				// read-only state.
				this.Children = baseReport.Children;
				this.CoolingFlags = baseReport.CoolingFlags;
				this.TimeMarkerCollections = baseReport.TimeMarkerCollections;
				FollowTimeMarkerCollections();
				this.IsReadOnly = baseReport.IsReadOnly;
			}

			if (this.Children != null && this.Children.Count > 0) 
                doZoom = true;
			
			FinalizeInit();

            // A read-only copy starts out unmodified, so only later user changes mark it as
            // edited.
            if (this.IsReadOnly)
                this.Modified = false;

			_isInitializing = false;
		}

		//Constructor for MTGraph from MADTools 4.3.15xx files.
		internal MTGraph(VelleNix.Dataset dataset, string title, Color? chartColor, DateTime? chartStartTime, DateTime? chartEndTime, List<bool> channelVisibilities, List<double> channelMinScaleValues, List<double> channelMaxScaleValues, List<Color> channelColors, List<int> channelLineThicknesses, List<VelleNix.Units.Unit> channelUnits, CoolingFlagCollection coolingFlags, string createdByUsername, string ownerUsername, DateTime creationDate, LORRIRIA.Security.Signature signature)
			: this(dataset)
		{
			if (!string.IsNullOrWhiteSpace(title))
				this.Title = title;
			if (chartColor != null)
				this.BackgroundBrush = new SolidColorBrush(chartColor.Value);
			// The horizontal scale changes only when both the start and the end time are given.
			if ((chartStartTime != null) && (chartEndTime != null))
				this.ChangeHorizontalScale(chartStartTime.Value, chartEndTime.Value);

			this.CreatedDate = creationDate;
			this.CreationUser = createdByUsername;
			this.LastModifiedUser = ownerUsername;

			// Each channel list is indexed by provider position, so every list must hold at least
			// Providers.Count entries in the same order as the providers built from the dataset.
			for (int i = 0; i < Providers.Count; i++)
			{
				DataGraphProvider provider = Providers[i];
				provider.Visible = channelVisibilities[i];
				provider.LineColor = channelColors[i];
				provider.LineThickness = channelLineThicknesses[i];

				provider.View.Unit = channelUnits[i];
				provider.UpdateGainOffset();

				// ChangeVerticalScale runs while this provider's view is marked selected, and the
				// flag is cleared afterwards so only one view remains selected.
				provider.View.IsSelected = true;
				this.ChangeVerticalScale(provider.View.ViewBaseUnit.Type, provider.View.Unit, channelMinScaleValues[i], channelMaxScaleValues[i]);
				provider.View.IsSelected = false;
			}

			SelectedGraph = Providers.FirstOrDefault();

            // coolingFlags must not be null; its flags replace the defaults only when at least one
            // flag exists.
            if (coolingFlags.Flags.Count > 0)
            { 
                this.CoolingFlags = coolingFlags;
                RecalculateCoolingFlags(true);
            }


			if (signature != null)
			{
				SignedUser = signature;
				IsSigned = true;
				LastModifiedUser = signature.UserName;
				ModifiedDate = signature.SignTime;
			}
			else
				ModifiedDate = new DateTime(Math.Max(creationDate.Ticks, dataset.EndTime.Ticks), DateTimeKind.Local);

			// The final state is read-only and unmodified, and doZoom is cleared so the scales
			// applied above are kept.
			IsReadOnly = true;
			Modified = false;
			doZoom = false;
		}
		#endregion

		#region Initializers

		protected override bool IsInitializing
		{
			get { return _isInitializing; }
		}

		private void InitializeDefaultGraph()
		{
			SetDefaults();

			// Writes the _title field directly, so no change notification or user update is raised
			// for the default title.
			if (UserDefaultTitle)
				_title = LORRIRIA.Properties.Resources.UntitledGraph;
		}

		private void FinalizeInit()
		{
			// Children and its UnitView must be non-null at this point.
			this.Children.UnitView.PropertyChanged += UnitView_PropertyChanged;
		}

		private void SetDefaults()
		{
			// Runs in every constructor path; in deserialization it runs after the base
			// constructor has restored the shared report state.
			Providers = new ObservableCollection<DataGraphProvider>();
			Annotations = new ObservableCollection<GraphAnnotation>();
			Annotations.CollectionChanged += Annotations_CollectionChanged;
			annotationVMs = new List<GraphAnnotationViewModel>();

			_valueLines.CollectionChanged += ValueLines_CollectionChanged;
			this.TimeMarkerCollections.CollectionChanged += TimeMarkerCollections_CollectionChanged;

			this._normaliser = new GraphDatasetNormaliser(this);
			_normaliser.Changed += _normaliser_Changed;

			this._chart = new Microsoft.Research.DynamicDataDisplay.ChartPlotter();
			this._chart.Loaded += _chart_Loaded;
			_cursor = _chart.MouseCursor;
			_cursor.Foreground = System.Windows.Media.Brushes.Black;

			var ticks = ((HorizontalAxis)_chart.MainHorizontalAxis);
			ticks.Foreground = System.Windows.Media.Brushes.Black;
			// Each horizontal tick label is created as a TextBlock and centred under its tick.
			ticks.LabelProvider.CustomView = (a, b) => (b as TextBlock).TextAlignment = System.Windows.TextAlignment.Center;
			UpdateTimeBase();

			SetAxisBackground(Color.FromRgb(208, 217, 231));

			System.Drawing.Color gridColor = LORRIRIA.Properties.Settings.Default.GridBG;
			BackgroundBrush = new SolidColorBrush(Color.FromRgb(gridColor.R, gridColor.G, gridColor.B));

			this.Chart.MouseNavigation.PropertyChanged += MouseNavigation_PropertyChanged;

			this.MouseFunction = eMouseFunction.Cursor;

			this._chart.SizeChanged += chart_SizeChanged;

			// The viewport constraints limit how far the visible rectangle can grow or shrink
			// horizontally.
			this._chart.Viewport.Constraints.Add(new MaxSizeRestrictionMT());
			this._chart.Viewport.Constraints.Add(new MinimalSizeXRestriction());

			// The date-range band is drawn at the date-range z-index and follows the children's
			// date range view model.
			VerticalRange range = new VerticalRange(this.Children.DateRangeVM);
			Panel.SetZIndex(range, (int)ZIndex.GraphDateRange);
			this._chart.Children.Add(range);

			this._chart.Children.Add(new AxisCursorGraph { ShowHorizontalLine = true, ShowVerticalLine = true });

			if (this.Children == null || this.Children.Count == 0)
			{
				// With no data, the x axis is in ticks: the view starts now and is one hour wide,
				// which is 36,000,000,000 ticks, with a vertical range of 0 to 1.
				_chart.Viewport.Visible = new Rect(DateTime.Now.Ticks, 0, new TimeSpan(1, 0, 0).Ticks, 1);
				this.Chart.MouseCursor.DeSelect();
			}

			// View is set from the viewport before the two-way binding is made, so binding does
			// not replace the current rectangle with an older View.
			View = _chart.Viewport.Visible;

			Binding binding = new CultureAwareBinding("View");
			binding.Source = this;
			binding.Mode = BindingMode.TwoWay;
			_chart.Viewport.SetBinding(Viewport2D.VisibleProperty, binding);

			// Commands are built before GraphCommands is bound to the context menu, so the menu
			// gets the populated collection.
			InitializeCommands();

			CultureAwareBinding czBinding;
			czBinding = new CultureAwareBinding("GraphCommands");
			czBinding.Source = this;

			this._chart.MouseNavigation.SetBinding(DefaultContextMenu.PlotterContextMenuProperty, czBinding);
		}

		#endregion

	}
}
