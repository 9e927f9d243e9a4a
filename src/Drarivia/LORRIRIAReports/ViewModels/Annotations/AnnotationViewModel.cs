/*
 * Abstract base for annotation view models: it holds the line brush with change notification, two
 * flags fixed at construction, and a Delete command that each subclass creates. Subclasses supply
 * position, location, text, visibility and stickiness.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MTCommon;

namespace LORRIRIA.Reports
{
    public abstract class AnnotationViewModel : NotifyPropertyChangedBase
    {
        #region variables
        private ICommand _delete;
        private Brush _LineBrush = Brushes.Black;
        private bool _isBoundToPoint;
        private bool _isReadOnly;
        #endregion

        #region constructor
        /// <summary>
        /// The bound-to-point and read-only states can only be set here; their properties have no
        /// setters.
        /// </summary>
        public AnnotationViewModel(Brush lineBrush, bool boundtoPoint, bool isReadOnly)
        {
            this._LineBrush = lineBrush;
            this._isBoundToPoint = boundtoPoint;
            this._isReadOnly = isReadOnly;
        }
        #endregion

        #region public properties
        #region read-write
        public Brush LineBrush
        {
            get { return this._LineBrush; }
            set
            {
                // Reference comparison; assigning the same brush raises no notification.
                if (value == this._LineBrush)
                {
                    return;
                }

                this._LineBrush = value;
                this.OnPropertyChanged("LineBrush");
            }
        }
        #endregion

        #region read-only
        public abstract bool IsSticky { get; set; }
        public bool IsBoundToPoint
        {
            get
            {
                return this._isBoundToPoint;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this._isReadOnly;
            }
        }
        /// <summary>
        /// Created on first read by InitializeDeleteCommand and then cached, so the subclass
        /// factory runs at most once per instance.
        /// </summary>
        public ICommand Delete
        {
            get
            {
                if (this._delete == null)
                {
                    this._delete = this.InitializeDeleteCommand();
                }

                return this._delete;
            }
        }
        #endregion

        #region internal/protected methods
        protected abstract ICommand InitializeDeleteCommand();
        #endregion

        #region abstract
        public abstract Visibility Visibility { get; }
        public abstract Point Position { get; set; }
        public abstract Point AnnotationLocation { get; set; }
        public abstract string AnnotationText { get; set; }
        #endregion
        #endregion
    }
}
