/*
 * Abstract base for one reference line drawn on a DynamicDataDisplay chart, together with a text
 * label that follows it. Each constructor calls SetDefaults, which creates the line shape and
 * label and binds their stroke, brush, text and visibility to this object's properties. Attaching
 * to a report sets Plotter, which adds both elements to the chart and subscribes to viewport
 * changes. Subclasses supply the orientation, the normalized position and the label text, and
 * receive dragged values through ProcessLineValue. The label position is computed in screen space
 * and stored as data coordinates, and it is recomputed whenever the text, thickness, visibility,
 * viewport or value changes.
 */
using Xceed.Wpf.Toolkit;
using MTCommon;
using MTControls;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using System.Windows.Shapes;

namespace LORRIRIA.Reports.Graph
{
    public abstract class GraphLine : NotifyPropertyChangedBase, IReportElement<MTGraph>, IComparable<GraphLine>, IComparable, ISerializable
    {
        //======================CONST==STATIC==READONLY========================
        #region CONST
        private const double LABELBG_OPACITY = 0.85;
        #endregion
        //=================(INSTANCE==ONLY)==MEMBER==VARIABLES==================
        #region MEMBERS

        private MTGraph _report;

        #region LINE
        /// <summary>
        /// Chart that currently hosts the line and label; change it only through the Plotter
        /// property so that children and viewport handlers are added and removed in pairs.
        /// </summary>
        private Plotter2D _plotter;
        /// <summary>
        /// Created in SetDefaults as a HorizontalLine or VerticalLine, depending on Orientation;
        /// its Value holds the normalized position.
        /// </summary>
        private SimpleLine _line;
        /// <summary>
        /// Holds the label block; ViewportPanel.SetX/SetY on the block position it in data
        /// coordinates.
        /// </summary>
        private ViewportHostPanel _panel;
        private TextBlock _labelBlock;

        /// <summary>
        /// An empty or whitespace value means "use the fallback": DisplayLabel falls back to
        /// DefaultDisplayLabel (Name by default), and FullLabel falls back to DisplayLabel.
        /// </summary>
        private string _displayLabel = string.Empty;
        private string _fullLabel = string.Empty;

        /// <summary>
        /// Feeds IsVisible, which the line's and the panel's Visibility bindings read.
        /// </summary>
        private bool _isUserVisible = true;
        private bool _isLabelUserVisible = true;

        /// <summary>
        /// Line thickness. The line brush is the BINDING PROPERTY 
        /// that is directly exposed for external use.
        /// </summary>
        private double _thickness = 2.0;
        /// <summary>
        /// Stored brush; the public LineBrush getter goes through the virtual GetBrush, so what the
        /// bindings see can differ from this field.
        /// </summary>
        private SolidColorBrush _lineBrush = Brushes.Black;
        #endregion

        /// <summary>
        /// Relative position (to line position) of the line's label.
        /// </summary>
        private GraphLineLabelPosition _labelPosition;
        #endregion
        //==============================(ABSTRACT)==MEMBERS======================
        #region (ABSTRACT)
        /// <summary>
        /// Indicates the orientation line: Horizontal for a vertical line and vice versa
        /// </summary>
        protected abstract System.Windows.Controls.Orientation Orientation { get; }
        #endregion
        //==============================(VIRTUAL)==MEMBERS======================
        #region (VIRTUAL)
        protected abstract double GetNormalizedValue();

        /// <summary>
        /// Its result becomes FullLabel in UpdateLabelText; a null or whitespace result hides the
        /// label.
        /// </summary>
        protected abstract string GetFullLabel();
        #endregion
        //==============================PROCESSING==============================
        #region PROCESSING
        /// <summary>
        /// Processes the new value of the line when the line's internal value changes (i.e. from a drag)
        /// </summary>
        protected abstract void ProcessLineValue(double value);
        #endregion
        //====================(VIRTUAL)==PROPERTY==GET==Set========================
        #region CONTROLLED==PROPERTIES==

        public abstract string Name { get; }
        public abstract string Description { get; }

        public string DisplayLabel
        {
            // Whitespace counts as unset, so assigning "  " shows the default label instead.
            get { return !string.IsNullOrWhiteSpace(_displayLabel) ? _displayLabel : DefaultDisplayLabel; }
            set
            {
                if (string.Equals(_displayLabel, value)) return;
                _displayLabel = value;
                // Text and visibility are refreshed before placement, because UpdateLabelPlacement
                // returns early unless the block is Visible.
                UpdateLabelText();
                UpdateLabelPlacement();
                OnPropertyChanged("DisplayLabel");
            }
        }

        public string FullLabel
        {
            // Chained fallback: _fullLabel, then _displayLabel, then DefaultDisplayLabel.
            get { return !string.IsNullOrWhiteSpace(_fullLabel) ? _fullLabel : DisplayLabel; }
            private set
            {
                if (_fullLabel.Equals(value)) return;
                _fullLabel = value;
                OnPropertyChanged("FullLabel");
            }
        }

        /// <summary>
        /// Read once in SetDefaults when the line is created; returning true lets the user drag the
        /// line, and those drags reach OnLineValueChanged.
        /// </summary>
        protected virtual bool CanDrag { get { return false; } }
        #endregion
        //========================(LINE)==PROPERTY==GET==Set========================
        #region LINE==PROPERTY==
        protected virtual string DefaultDisplayLabel { get { return Name; } }

        public double Thickness
        {
            get { return _thickness; }
            set
            {
                // Exact double comparison; any different value, however small the difference,
                // notifies and repositions the label.
                if (_thickness == value) return;
                _thickness = value;
                // Notifying first lets the binding push the new value into the line's
                // StrokeThickness, which UpdateLabelPlacement uses as the label's gap from the
                // line.
                OnPropertyChanged("Thickness");
                UpdateLabelPlacement();
            }
        }

        public SolidColorBrush LineBrush
        {
            get { return GetBrush(); }
            set
            {
                // Only the color is compared, so a new brush with the same Color but different
                // other settings is ignored.
                if (_lineBrush != null && _lineBrush.Color == value.Color) return;
                _lineBrush = value;
                OnPropertyChanged("LineBrush");
            }
        }

        public GraphLineLabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                // TopRight places the label on the negative screen-axis side of the line; every
                // other value uses the positive side (see UpdateLabelPlacement).
                if (_labelPosition.Equals(value)) return;
                _labelPosition = value;
                OnPropertyChanged("LabelPosition");
                UpdateLabelPlacement();
            }
        }

        public bool IsUserVisible
        {
            get { return _isUserVisible; }
            set
            {
                if (_isUserVisible == value) return;
                _isUserVisible = value;
                OnPropertyChanged("IsUserVisible");
                // IsVisible is derived from this field, so both notifications are needed for the
                // Visibility bindings to update.
                OnPropertyChanged("IsVisible");
                UpdateLabelPlacement();
            }
        }

        public bool IsLabelUserVisible
        {
            get { return _isLabelUserVisible; }
            set
            {
                if (_isLabelUserVisible.Equals(value)) return;
                _isLabelUserVisible = value;
                OnPropertyChanged("IsLabelUserVisible");
                // UpdateLabelText hides or shows the block, and UpdateLabelPlacement then only
                // acts if the block is now Visible.
                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Source of the Visibility bindings on both the line and the label panel.
        /// </summary>
        public virtual bool IsVisible { get { return _isUserVisible; } }
        #endregion
        //======================(VIRTUAL)==PROPERTY==GET==========================
        #region PROPERTY==
        protected virtual SolidColorBrush GetBrush()
        {
            return _lineBrush; 
        }
        #endregion
        //===============================PROPERTY==SET==============================
        #region PROPERTY==SET
        /// <summary>
        /// Concrete instance override to update the line's position
        /// when the value changes.
        /// </summary>
        protected void UpdateLinePlacement()
        {
            // Writing Value raises the value-changed event, which OnLineValueChanged ignores
            // unless a drag is in progress.
            _line.Value = GetNormalizedValue();
        }

        /// <summary>
        /// Concrete instance override to update the line's label
        /// when the value changes.
        /// </summary>
        protected void UpdateLabelText()
        {
            // Refreshed on every call, so a subclass whose label depends on its value only needs
            // to call this method.
            FullLabel = GetFullLabel();

            // Hidden rather than Collapsed; UpdateLabelPlacement skips blocks that are not
            // Visible, so a hidden label keeps its last position.
            if (string.IsNullOrWhiteSpace(FullLabel) || !IsLabelUserVisible)
            {
                _labelBlock.Visibility = Visibility.Hidden;
                return;
            }
            else
            {
                _labelBlock.Visibility = Visibility.Visible;
            }

            // Forces a measure so that ActualWidth and ActualHeight match the new text before any
            // placement math reads them.
            _labelBlock.UpdateLayout();
        }

        protected void UpdateLabelPlacement()
        {
            // Nothing is positioned until a report and plotter are attached and both the line and
            // its label are visible.
            if (_report == null || Plotter == null || !IsVisible || _labelBlock.Visibility != Visibility.Visible)
                return;

            _labelBlock.UpdateLayout();

            DataRect visibleBounds = Plotter.Transform.ViewportRect;
            Point screenPoint, labelPoint;
            // TopRight gives -1, any other position gives +1; because screen Y grows downward, -1
            // moves a horizontal line's label upward.
            int labelDirection = LabelPosition == GraphLineLabelPosition.TopRight ? -1 : 1;

            // A horizontal line's label is anchored at the left edge of the visible area, at the
            // line's height.
            if (Orientation == Orientation.Horizontal)
            {
                screenPoint = Plotter.Transform.DataToScreen(new Point(visibleBounds.XMin, _line.Value));
                // Example: a label 60×20 with stroke 2 at screen (0, 100) with TopRight gives (0 +
                // 30, 100 - 10 - 2) = (30, 88), so the label clears the stroke above the line.
                labelPoint = new Point(
                    screenPoint.X + (_labelBlock.ActualWidth / 2),
                    screenPoint.Y + (labelDirection * (_labelBlock.ActualHeight / 2)) + (labelDirection * _line.StrokeThickness));
            }
            else
            {
                // A vertical line's label is anchored at the bottom edge of the visible area, at
                // the line's X.
                screenPoint = Plotter.Transform.DataToScreen(new Point(_line.Value, visibleBounds.YMin));
                // The block is rotated -90°, so its height spans horizontally; BottomRight shifts
                // it right by that height.
                double xOffset = LabelPosition == GraphLineLabelPosition.BottomRight ? _labelBlock.ActualHeight : 0.0;
                // Example: a label 60×20 with stroke 2 at screen (200, 300), position BottomRight,
                // gives X = 200 + 30 + 20 + 2 = 252 and Y = 300 - 10 = 290.
                labelPoint = new Point(
                    (screenPoint.X + (_labelBlock.ActualWidth / 2) + xOffset) + (labelDirection * _line.StrokeThickness),
                    (screenPoint.Y - (_labelBlock.ActualHeight / 2)));
            }

            // Stored in data coordinates because the viewport panel places children by data
            // position; the label therefore moves with pans and zooms, and the Viewport handlers
            // correct the offsets afterwards.
            Point labelDataCoordinate = Plotter.Transform.ScreenToData(labelPoint);
            ViewportPanel.SetX(_labelBlock, labelDataCoordinate.X);
            ViewportPanel.SetY(_labelBlock, labelDataCoordinate.Y);
        }

        // Sets initial default values like thickness, color, etc.
        private void SetDefaults()
        {
            // Orientation and CanDrag are called from the base constructor, so subclass overrides
            // must not depend on state that their own constructors set.
            if (Orientation == Orientation.Horizontal)
            {
                _line = new HorizontalLine();
            }
            else
            {
                _line = new VerticalLine();
            }

            _line.CanDrag = CanDrag;
            // Each binding uses this object as Source, so the property-change notifications raised
            // in the setters drive the visuals directly.
            _line.SetBinding(Shape.StrokeProperty, new CultureAwareBinding("LineBrush") { Source = this });
            // BooleanToVisibilityConverter maps false to Collapsed, which removes the line from
            // layout.
            _line.SetBinding(UIElement.VisibilityProperty, new CultureAwareBinding("IsVisible") { Source = this, Converter = new System.Windows.Controls.BooleanToVisibilityConverter()});
            _line.SetBinding(Shape.StrokeThicknessProperty, new CultureAwareBinding("Thickness") { Source = this});

            _labelBlock = new TextBlock();
            _labelBlock.Padding = new Thickness(5, 2, 5, 2);
            _labelBlock.FontWeight = FontWeights.DemiBold;
            if (this.Orientation == Orientation.Vertical)
            {
                // Rotating around the bottom-left corner makes the text read upward along a
                // vertical line; the vertical branch of UpdateLabelPlacement compensates for this.
                _labelBlock.RenderTransform = new RotateTransform(-90);
                _labelBlock.RenderTransformOrigin = new Point(0.0, 1.0);
            }

            // The text and background both follow LineBrush; the background goes through a
            // converter with LABELBG_OPACITY so that the line stays partly visible behind the
            // label.
            _labelBlock.SetBinding(TextBlock.ForegroundProperty, new CultureAwareBinding("LineBrush") { Source = this });
            _labelBlock.SetBinding(TextBlock.TextProperty, new CultureAwareBinding("FullLabel") { Source = this });
            _labelBlock.SetBinding(TextBlock.BackgroundProperty, 
                new CultureAwareBinding("LineBrush") { Source = this, Converter = BrushToOpaqueBrushConverter.Instance, ConverterParameter = LABELBG_OPACITY });

            _panel = new ViewportHostPanel();
            // The panel has the same visibility binding as the line, so hiding the line also hides
            // the label regardless of IsLabelUserVisible.
            _panel.SetBinding(UIElement.VisibilityProperty, new CultureAwareBinding("IsVisible") { Source = this, Converter = new System.Windows.Controls.BooleanToVisibilityConverter() });

            _panel.BeginBatchAdd();
            _panel.Children.Add(_labelBlock);
        }
        #endregion
        //==========================LINE==PROPERTY==Event==========================
        #region LINE==Event
        protected void OnLineValueChanged(object sender, EventArgs e)
        {
            // Only user drags are handled; programmatic writes such as UpdateLinePlacement fall
            // through here and do nothing.
            if (!_line.IsDragging) return;

            // The handler is detached while processing, because UpdateLinePlacement writes Value
            // again and would otherwise re-enter this method.
            DependencyPropertyDescriptor
                .FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine))
                .RemoveValueChanged(_line, OnLineValueChanged);

            // The subclass consumes the dragged value first, so the label text and the snapped
            // line position reflect its processed state.
            ProcessLineValue(_line.Value);
            UpdateLabelText();
            UpdateLinePlacement();
            UpdateLabelPlacement();

            // Re-attached so that the next drag step is handled.
            DependencyPropertyDescriptor
                .FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine))
                .AddValueChanged(_line, OnLineValueChanged);
        }

        private void Viewport_SizeChanged(object sender, EventArgs e)
        {
            UpdateLabelPlacement();
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            // Only viewport rectangle and center changes (pan and zoom) move the label; other
            // viewport properties are ignored.
            if (e.PropertyName.Equals("Rect") || e.PropertyName.Equals("CenterPoint"))
            {
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Recomputes text and position; needed when the inputs to GetFullLabel change outside a
        /// drag.
        /// </summary>
        public virtual void Refresh()
        {
            UpdateLabelText();
            UpdateLabelPlacement();
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
        //==================================FACING====INTERFACE=IReportElement=============================
        #region IReportElement
        public void OnReportAttached(MTGraph report)
        {
            // Stored before setting Plotter, because UpdateLabelPlacement inside the Plotter
            // setter returns early while _report is null.
            _report = report;
            OnPropertyChanged("Report");

            // Do this first so it's available for the processing
            this.Plotter = _report.Chart;

            // Both the line and the label panel use Z index 50 so that they are drawn together
            // above lower-indexed chart children.
            Panel.SetZIndex(_line, 50);
            Panel.SetZIndex(_panel, 50);

            // The descriptor keeps this handler, and this object, referenced until the matching
            // RemoveValueChanged in OnReportDetached.
            DependencyPropertyDescriptor
                .FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine))
                .AddValueChanged(_line, OnLineValueChanged);

            // The subclass hook runs with the plotter already set, and before the first text and
            // placement pass.
            ProcessReportAttached();
            UpdateLabelText();
            UpdateLinePlacement();
            UpdateLabelPlacement();
            // Raised again so that bindings and overrides re-read IsVisible now that a report is
            // present.
            OnPropertyChanged("IsVisible");
        }

        protected virtual void ProcessReportAttached()
        {
        }

        public void OnReportDetached(MTGraph report)
        {
            // The subclass hook runs first, while Plotter and Report are still available.
            ProcessReportDetached();

            DependencyPropertyDescriptor
                .FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine))
                .RemoveValueChanged(_line, OnLineValueChanged);

            // Setting null removes the line and panel from the chart and unsubscribes the viewport
            // handlers.
            this.Plotter = null;
            _report = null;
        }

        protected virtual void ProcessReportDetached()
        {
        }

        /// <summary>
        /// DON"T OVERRIDE this property! Instead, consider overriding OnAttached() and/or OnDetached()
        /// </summary>
        public MTGraph Report { get { return _report; } }
        #endregion
        //==============================FACING====INTERFACE=IReportElement=========================
        #region IReportElement
        protected GraphLine()
        {
            // Builds the visuals immediately, so _line and _labelBlock exist before any property
            // setter runs.
            SetDefaults();
        }

        protected Microsoft.Research.DynamicDataDisplay.Charts.SimpleLine Line { get { return _line; } }

        protected Microsoft.Research.DynamicDataDisplay.Plotter2D Plotter
        {
            get { return _plotter; }
            set
            {
                // Reassigning the same plotter is a no-op, which avoids adding the children and
                // handlers twice.
                if (_plotter == value) return;

                // If there's anything old
                if (_plotter != null)
                {
                    // The old chart is cleaned up before the field changes; otherwise it would
                    // keep the elements and keep calling back into this line.
                    _plotter.Children.Remove(_line);
                    _plotter.Children.Remove(_panel);

                    _plotter.Viewport.PropertyChanged -= Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged -= Viewport_SizeChanged;
                }

                _plotter = value;

                // If there's anything new
                if (value != null)
                {
                    _plotter.Children.Add(_line);
                    _plotter.Children.Add(_panel);

                    _plotter.Viewport.PropertyChanged += Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged += Viewport_SizeChanged;

                    // Label placement here only takes effect if _report is already set (see
                    // OnReportAttached).
                    UpdateLinePlacement();
                    UpdateLabelPlacement();
                }
            }
        }
        #endregion
        //==============================PROPERTY==Event=========================
        #region PropertyChangedHandler

        /// <summary>
        /// Use this to customize how serialization is implemented, if it is.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_displayLabel", _displayLabel);
            // The default position is omitted; on load the field then stays at its default.
            if(_labelPosition != default(GraphLineLabelPosition))
                info.AddValue("_labelPosition", _labelPosition);
            info.AddValue("_thickness", _thickness);
            // Only the user's choice is stored, not the derived IsVisible.
            info.AddValue("_isUserVisible", IsUserVisible);
            // The raw field's color is packed into an Int32; other brush settings, and any
            // GetBrush override, are not stored.
            info.AddValue("_lineBrush", ColorHelper.ToRgba32(_lineBrush.Color));
            
        }

        protected GraphLine(SerializationInfo info, StreamingContext context)
        {
            // Must run before the loop, because every setter below touches _labelBlock or _line.
            SetDefaults();
            // Entries are matched by name, so a missing entry keeps its default and an unknown
            // entry is ignored.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "_displayLabel":
                        // Goes through the public setters, which notify and refresh the label
                        // during construction.
                        this.DisplayLabel = info.GetString(entry.Name);
                        break;
                    case "_labelPosition":
                        this.LabelPosition = (GraphLineLabelPosition)info.GetValue(entry.Name, typeof(GraphLineLabelPosition));
                        break;
                    case "_thickness":
                        this.Thickness = info.GetDouble(entry.Name);
                        break;
                    case "_isUserVisible":
                        this.IsUserVisible = info.GetBoolean(entry.Name);
                        break;
                    case "_lineBrush":
                        // Rebuilt as a new brush from the packed Int32, mirroring the ToRgba32
                        // call in GetObjectData.
                        this.LineBrush = new SolidColorBrush(ColorHelper.FromRgba32(info.GetInt32(entry.Name)));
                        break;
                }
            }
        }
        #endregion
        //==============================================PROPERTY==Event=========================
        #region IComparable

        public int CompareTo(GraphLine other)
        {
            // A null other sorts after this line.
            if (other == null)
                return -1;
            // Lines are ordered by Name only; two lines with the same name compare equal.
            return this.Name.CompareTo(other.Name);
        }

        public virtual int CompareTo(object obj)
        {
            // Objects that are not GraphLine become null and so return -1.
            return CompareTo(obj as GraphLine);
        }
        #endregion
    }
}
