/*
 * Serializable model of one chart annotation: its text and its position in data coordinates, each
 * raising a change notification only when the new value differs. The parameterless constructor
 * starts with empty text and a position of (0,0), letting serializers create an instance before
 * setting its properties.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using MTCommon;
using Microsoft.Research.DynamicDataDisplay;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class GraphAnnotation : NotifyPropertyChangedBase
    {
        private string _annotationText;
        private Point _position;

        public GraphAnnotation(string annotation)
        {
            _annotationText = annotation;
        }

        public GraphAnnotation()
            : this(string.Empty)
        {
        }
        public string AnnotationText
        {
            get
            {
                return _annotationText;
            }
            set
            {
                // Unchanged text raises no notification.
                if (value != _annotationText)
                {
                    _annotationText = value;
                    OnPropertyChanged(ch.A(-1120514885));
                }
            }
        }

        public Point Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Point equality compares both X and Y, so a move along either axis notifies.
                if (value != _position)
                {
                    _position = value;
                    OnPropertyChanged(ch.A(-1120432137));
                }
            }
        }
    }
}
