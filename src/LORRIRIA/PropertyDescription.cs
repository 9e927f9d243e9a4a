using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// A column of a printed grid: the bound property, its heading and how its values are read and shown.
    /// </summary>
    public class PropertyDescription
    {
        private readonly Func<object, object> _getter;

        public PropertyDescription(string name, string heading, Func<object, object> getter, string stringFormat = null, IValueConverter converter = null)
        {
            Name = name;
            Heading = heading;
            _getter = getter;
            StringFormat = stringFormat;
            Converter = converter;
        }

        /// <summary>
        /// The binding path of the property.
        /// </summary>
        public string Name { get; }

        public string Heading { get; }

        public string StringFormat { get; }

        public IValueConverter Converter { get; }

        public object ConverterParameter { get; set; }

        /// <summary>
        /// The value of each item, which the column's width is measured from.
        /// </summary>
        public IEnumerable<object> GetValues(IEnumerable items)
        {
            return items.Cast<object>().Select(_getter);
        }
    }
}
