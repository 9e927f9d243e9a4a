using VelleNix;
using MTCommon;
using System;
using System.Data.Entity;
using System.Linq;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Part of the Validation Summary. An annotation is a 
    /// method of recording information alongside pieces
    /// of data collected from the tested equipment, thereby
    /// providing a mechanism for creating and viewing a trace 
    /// of the test.
    /// </summary>
    [Serializable]
    public class VSAnnotation : NotifyPropertyChangedBase, IHaveDatabaseKey
    {
        private string _annotationText;
        /// <summary>
        /// Set only by the constructor, so building an annotation raises no Index change
        /// notification.
        /// </summary>
        private int _Index; //index of VS and not of annotation
        private long _dbKey;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">Index of the pass/fail check that 
        /// this annotation applies to.</param>
        /// <param name="annotation">The annotation text.</param>
        public VSAnnotation(int index, string annotation)
        {
            this._annotationText = annotation;
            this._Index = index;
        }

        /// <summary>
        /// Starts the annotation with empty text, to be filled in through AnnotationText.
        /// </summary>
        public VSAnnotation(int index)
            : this(index, string.Empty)
        {
        }

        /// <summary>
        /// The annotation text.
        /// </summary>
        public string AnnotationText
        {
            get { return _annotationText; }
            set
            {
                // String inequality compares contents, so assigning equal text raises no
                // AnnotationText notification.
                if (value != _annotationText)
                {
                    _annotationText = value;
                    OnPropertyChanged("AnnotationText");
                }
            }
        }

        public int Index // index of VS and not of annotation
        {
            get
            {
                return _Index;
            }
            // Private setter: the check index cannot be changed from outside after construction.
            private set
            {
                if (value != _Index)
                {
                    _Index = value;
                    OnPropertyChanged("Index");
                }
            }
        }

        #region IHaveDatabaseKey Members

        /// <summary>
        /// Accepts any value and raises no change notification, unlike the other properties.
        /// </summary>
        public long DatabaseKey
        {
            get
            {
                return _dbKey;
            }
            set
            {
                _dbKey = value;
            }
        }

        #endregion
    }
}
