/*
 * Holds the bindable state for printing a statistics report: section visibility flags, the dataset
 * and statistics grid sources, page position numbers, and footer, signature and reason texts. Each
 * notifying setter returns early when the new value equals the stored one; otherwise it stores the
 * value and raises OnPropertyChanged with the property's own name. The constructor starts six
 * section flags as Collapsed, so a caller must set the ones it wants shown. The grid sources start
 * as new, empty instances rather than null.
 */
using System.Windows;
using MTCommon;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Printing
{
    public class MTStatisticsPrintViewModel : NotifyPropertyChangedBase
    {
        private Visibility _summaryVisibility;
        private Visibility _datasetsHeaderVisibility;
        /// <summary>
        /// Backs the DatasetsVisibility property; the field and property names differ.
        /// </summary>
        private Visibility _datasetsGridVisibility;
        private Visibility _statisticsHeaderVisibility;
        private Visibility _statisticsVisibility;
        private Visibility _secureSignatureVisibility;
        private GridDataSource<DatasetSummaryVM> _datasetGridSources;
        private GridDataSource<StatisticsGridRow> _statisticsGridSources;
        private MTStatisticsView _report;
        /// <summary>
        /// Both page numbers start at 0 until a caller assigns them.
        /// </summary>
        private int _verticalPageNum;
        private int _horizontalPageNum;
        private string _pageFooter;
        private string _secureSignature;
        private string _secureReason;
        private Visibility _secureReasonVisibility;
        private bool _isMultipleHorizontal;
        /// <summary>
        /// The report is only stored here; nothing is read from it during construction.
        /// </summary>
        public MTStatisticsPrintViewModel(MTStatisticsView report)
        {
            _report = report;

            // Six of the seven visibility fields start Collapsed; _secureReasonVisibility keeps
            // its default enum value.
            _summaryVisibility = Visibility.Collapsed;
            _datasetsHeaderVisibility = Visibility.Collapsed;
            _datasetsGridVisibility = Visibility.Collapsed;
            _statisticsHeaderVisibility = Visibility.Collapsed;
            _statisticsVisibility = Visibility.Collapsed;
            _secureSignatureVisibility = Visibility.Collapsed;

            // Non-null empty sources let bindings attach before any data is supplied; the setters
            // can replace them later.
            _datasetGridSources = new GridDataSource<DatasetSummaryVM>();
            _statisticsGridSources = new GridDataSource<StatisticsGridRow>();
        }

        /// <summary>
        /// This setter raises no change notification, so bindings do not see later changes through
        /// this property.
        /// </summary>
        public bool IsMultipleHorizontal
        {
            get { return _isMultipleHorizontal; }
            set { _isMultipleHorizontal = value; }
        }

        public Visibility SummaryVisibility
        {
            get { return _summaryVisibility; }
            set
            {
                // The static Equals call compares the boxed enum values, so assigning the current
                // visibility raises no event.
                if (Equals(_summaryVisibility, value)) return;
                _summaryVisibility = value;
                OnPropertyChanged("SummaryVisibility");
            }
        }

        public Visibility DatasetsHeaderVisibility
        {
            get { return _datasetsHeaderVisibility; }
            set
            {
                // The instance Equals gives the same result as the static form used by the other
                // setters.
                if (_datasetsHeaderVisibility.Equals(value)) return;
                _datasetsHeaderVisibility = value;
                OnPropertyChanged("DatasetsHeaderVisibility");
            }
        }

        /// <summary>
        /// The notification name must match this property's name, DatasetsVisibility, not the
        /// field's name, or bound elements will not refresh.
        /// </summary>
        public Visibility DatasetsVisibility
        {
            get { return _datasetsGridVisibility; }
            set
            {
                if (Equals(_datasetsGridVisibility, value)) return;
                _datasetsGridVisibility = value;
                OnPropertyChanged("DatasetsVisibility");
            }
        }

        public Visibility StatisticsHeaderVisibility
        {
            get { return _statisticsHeaderVisibility; }
            set
            {
                if (Equals(_statisticsHeaderVisibility, value)) return;
                _statisticsHeaderVisibility = value;
                OnPropertyChanged("StatisticsHeaderVisibility");
            }
        }
        public Visibility StatisticsVisibility
        {
            get { return _statisticsVisibility; }
            set
            {
                if (Equals(_statisticsVisibility, value)) return;
                _statisticsVisibility = value;
                OnPropertyChanged("StatisticsVisibility");
            }
        }

        public Visibility SecureSignatureVisibility
        {
            get { return _secureSignatureVisibility; }
            set
            {
                if (Equals(_secureSignatureVisibility, value)) return;
                _secureSignatureVisibility = value;
                OnPropertyChanged("SecureSignatureVisibility");
            }
        }
        public Visibility SecureReasonVisibility
        {
            get { return _secureReasonVisibility; }
            set
            {
                if (Equals(_secureReasonVisibility, value)) return;
                _secureReasonVisibility = value;
                OnPropertyChanged("SecureReasonVisibility");
            }
        }
        
        /// <summary>
        /// Equals here uses the report type's equality, which is reference equality unless that
        /// type overrides it.
        /// </summary>
        public MTStatisticsView Report
        {
            get { return _report; }
            set
            {
                if (Equals(_report, value)) return;
                _report = value;
                OnPropertyChanged("Report");
            }
        }

        public string PageFooter
        {
            get { return _pageFooter; }
            set
            {
                // String Equals compares by content and treats two nulls as equal, so resetting to
                // null twice notifies once.
                if (Equals(_pageFooter, value)) return;
                _pageFooter = value;
                OnPropertyChanged("PageFooter");
            }
        }
        public string SecureSignature
        {
            get { return _secureSignature; }
            set
            {
                if (Equals(_secureSignature, value)) return;
                _secureSignature = value;
                OnPropertyChanged("SecureSignature");
            }
        }
        public string SecureReason
        {
            get { return _secureReason; }
            set
            {
                if (Equals(_secureReason, value)) return;
                _secureReason = value;
                OnPropertyChanged("SecureReason");
            }
        }

        public GridDataSource<DatasetSummaryVM> DatasetGridSources
        {
            get { return _datasetGridSources; }
            set
            {
                // Assigning a different source instance notifies, and bindings then rebind to it;
                // mutating the current instance notifies nothing here.
                if (Equals(_datasetGridSources, value)) return;
                _datasetGridSources = value;
                OnPropertyChanged("DatasetGridSources");
            }
        }

        public GridDataSource<StatisticsGridRow> StatisticsGridSources
        {
            get { return _statisticsGridSources; }
            set
            {
                if (Equals(_statisticsGridSources, value)) return;
                _statisticsGridSources = value;
                OnPropertyChanged("StatisticsGridSources");
            }
        }

        public int VerticalPageNum
        {
            get { return _verticalPageNum; }
            set
            {
                // int.Equals is a plain value comparison, so repeated assignment of the same page
                // number is silent.
                if (_verticalPageNum.Equals(value)) return;
                _verticalPageNum = value;
                OnPropertyChanged("VerticalPageNum");
            }
        }
        public int HorizontalPageNum
        {
            get { return _horizontalPageNum; }
            set
            {
                if (_horizontalPageNum.Equals(value)) return;
                _horizontalPageNum = value;
                OnPropertyChanged("HorizontalPageNum");
            }
        }

    }
}
