/*
 * Shows the line colour and thickness of the graph's selected lines and sets them on all of those
 * lines at once. Reads come from the first selected provider, or black and 2 when none is
 * selected; a set writes every selected provider. A handler on the graph raises all three
 * properties again when SelectedGraph changes. Dispose removes that handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using MTCommon;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Reports.Grid.Models
{
    /// <summary>
    /// The line style of the graph lines whose views are selected, shown and set together.
    /// </summary>
    public class DataGraphProviderViewModel : NotifyPropertyChangedBase, IDisposable
    {
        private readonly MTGraph _graph;

        public DataGraphProviderViewModel(MTGraph graph)
        {
            _graph = graph;
            _graph.PropertyChanged += Graph_PropertyChanged;
        }

        public IEnumerable<DataGraphProvider> Selected
        {
            // Copied to an array on each read, so each read is a snapshot of the selection at that
            // moment.
            get { return _graph.Providers.Where(a => a.View.IsSelected).ToArray(); }
        }

        public Color LineColor
        {
            get
            {
                var first = Selected.FirstOrDefault();
                return first == null ? Colors.Black : first.LineColor;
            }
            set
            {
                foreach (var provider in Selected)
                    provider.LineColor = value;
                OnPropertyChanged("LineColor");
            }
        }

        public double LineThickness
        {
            get
            {
                var first = Selected.FirstOrDefault();
                return first == null ? 2 : first.LineThickness;
            }
            set
            {
                foreach (var provider in Selected)
                    provider.LineThickness = value;
                OnPropertyChanged("LineThickness");
            }
        }

        public void Dispose()
        {
            // Call this when done, or the graph keeps this view model alive through its handler.
            _graph.PropertyChanged -= Graph_PropertyChanged;
        }

        private void Graph_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedGraph")
            {
                OnPropertyChanged("Selected");
                OnPropertyChanged("LineColor");
                OnPropertyChanged("LineThickness");
            }
        }
    }
}
