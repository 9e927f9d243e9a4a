/*
 * Wraps a VSAnnotation with the state a plotted annotation needs, a bubble location and a sticky
 * flag. Change notices are raised only when a value actually differs.
 */
namespace LORRIRIA.Reports
{
    using MTCommon;
    using System;
    using System.Windows;

    [Serializable]
    public class DGPAnnotation : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Marked NonSerialized, so after deserialization this reference is null until the
        /// VSAnnotation setter restores it.
        /// </summary>
        [NonSerialized]
        private VSAnnotation _VSAnnotation;

        public DGPAnnotation(VSAnnotation annotation)
        {
            this._VSAnnotation = annotation;

            Random random = new Random();
            // Starts the bubble at a random offset, each coordinate in [-100, 100): NextDouble
            // 0.25 gives 0.25 * 200 - 100 = -50.
            AnnotationLocation = new Point((random.NextDouble() * 200) - 100, (random.NextDouble() * 200) - 100);
        }

        public VSAnnotation VSAnnotation
        {
            get { return _VSAnnotation; }
            set { _VSAnnotation = value; }
        }

        private Point _annotationLocation;
        public Point AnnotationLocation
        {
            get { return _annotationLocation; }
            set
            {
                if (value == _annotationLocation)
                    return;

                _annotationLocation = value;
                this.OnPropertyChanged("AnnotationLocation");
            }
        }

        private Boolean _IsSticky;
        public Boolean IsSticky
        {
            get { return _IsSticky; }
            set
            {
                if (value == _IsSticky)
                    return;

                _IsSticky = value;
                this.OnPropertyChanged("IsSticky");
            }
        }
    }
}
