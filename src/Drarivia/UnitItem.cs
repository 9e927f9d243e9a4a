/*
 * Holds one unit type together with its display preferences (preferred sub-item index, brush,
 * scale flag, min and max), and raises a change notification whenever one of these settings
 * actually changes. The unit itself is picked from Subitems through GetUnit, and DefaultColor is
 * derived lazily from the first Unit found there. Custom serialization writes the settings plus
 * the type's description. On reading, that description is used to recover the type when the stored
 * type comes back as Unknown. Subitems is not serialized, so it must be assigned before Unit,
 * GetUnit or DefaultColor are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Media;
using VelleNix.Units;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA
{
	[Serializable]
    public class UnitItem : NotifyPropertyChangedBase, ISerializable
	{
		private readonly UnitType _type;
		private int _prefIndex;
		private SolidColorBrush _color;
		private bool _applyScale;
		private double _min;
		private double _max;
		[NonSerialized] private SolidColorBrush _defaultColor;

        public UnitItem(UnitType type)
		{
			_type = type;
		}

		private UnitItem(SerializationInfo info, StreamingContext context)
		{
			// Entries are read in whatever order they arrive. The saved description is only held
			// here and is resolved after the loop, once the final type is known.
			var unitName = string.Empty;
			foreach (var entry in info)
			{
				switch (entry.Name)
				{
					case "Type":
						_type = (UnitType)info.GetValue(entry.Name, typeof(UnitType));
						break;
					case "PrefIndex":
						PrefIndex = info.GetInt32(entry.Name);
						break;
					case "unitName":
						unitName = info.GetString(entry.Name);
						break;
					case "Color":
						// The color was written as its string form by GetObjectData and is parsed
						// back into a new brush, which the Color setter then freezes.
						Color = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(info.GetString(entry.Name)));
						break;
					case "Min":
						Min = info.GetDouble(entry.Name);
						break;
					case "Max":
						Max = info.GetDouble(entry.Name);
						break;
					case "ApplyScale":
						ApplyScale = info.GetBoolean(entry.Name);
						break;
				}
			}

            // When the stored type is Unknown, find the available unit whose description equals
            // the saved name. The UI culture is switched to en-US for the comparison and then
            // restored. The first match wins, and no match leaves the type Unknown.
            if (_type == UnitType.Unknown && !string.IsNullOrWhiteSpace(unitName))
            {
                var current = CultureInfo.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                foreach (var type in Unit.GetAvailableUnits().Keys)
                {
                    if (type.GetDescription().Equals(unitName))
                    { 
                        _type = type;
                        break;
                    }
                }
                Thread.CurrentThread.CurrentUICulture = current;
            }
		}

		internal UnitType Type
		{
			get { return _type; }
		}

		public UnitType UnitType
		{
			get { return _type; }
		}

		public Unit Unit
		{
			get { return GetUnit(); }
		}

		public string Name
		{
			get
			{
				return _type.GetDescription();
			}
		}

        public List<object> Subitems { get; set; }

		public int PrefIndex
		{
			get { return _prefIndex; }
			set
			{
				if (_prefIndex == value) return;
				_prefIndex = value;
				OnPropertyChanged("PrefIndex");
			}
		}

        public SolidColorBrush DefaultColor
        {
            get
			{
                // Computed on first read and cached, so later changes to Subitems do not change
                // it.
                if (_defaultColor == null)
                {

                   // Only the first Unit in Subitems is used, and without one the default is
                   // black. Celsius temperature takes its color from the shared TemperatureC
                   // instance rather than from the unit.
                   var unit = Subitems.FirstOrDefault(a => a is Unit) as Unit;
                   if (unit == null)
                   {
                       _defaultColor = Brushes.Black;
                   }
                   else if (unit.Type == UnitType.TemperatureC)
                   {
                       var color = TemperatureC.Instance.Color;
                       // FromRgb keeps only red, green and blue, so the resulting brush is fully
                       // opaque whatever alpha the source color had.
                       _defaultColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));
                   }
                   else
                   {
                       var color = unit.Color;
                       _defaultColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));
                   }

                   _defaultColor.Freeze();
                }
                return _defaultColor;
            } 
        }

		public SolidColorBrush Color
		{
			get { return _color; }
			set
			{
                // Only a different brush instance counts as a change. The new brush is frozen
                // before listeners are notified.
                if (ReferenceEquals(_color, value)) return;
				_color = value;
				_color.Freeze();
				OnPropertyChanged("Color");
			}
		}

		public bool ApplyScale
		{
			get { return _applyScale; }
			set
			{
				if (_applyScale == value) return;
				_applyScale = value;
				OnPropertyChanged("ApplyScale");
			}
		}

		public double Min
		{
			get { return _min; }
			set
			{
				if (_min == value) return;
				_min = value;
				OnPropertyChanged("Min");
			}
		}

		public double Max
		{
			get { return _max; }
			set
			{
                if (_max == value) return;
				_max = value;
				OnPropertyChanged("Max");
			}
		}

		internal Unit GetUnit()
		{
			Unit unit;
			// With exactly two sub-items the second is returned and PrefIndex is ignored.
			// Otherwise PrefIndex indexes directly, e.g. PrefIndex 2 with four sub-items gives the
			// third. A non-Unit item yields null.
			if (Subitems.Count == 2)
			{
				unit = Subitems[1] as Unit;
			}
			else
			{
				unit = Subitems[PrefIndex] as Unit;
			}

			return unit;
		}

		internal UnitItem Clone()
		{
			// The Subitems list is copied, but its elements and the frozen brush are shared with
			// the original.
			return new UnitItem(_type)
			{
				PrefIndex = PrefIndex,
				Subitems = new List<object>(this.Subitems),
				Color = Color,
				ApplyScale = ApplyScale,
				Min = Min,
				Max = Max
			};
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			// The description is written alongside the type so the deserializing constructor can
			// recover the type by name.
			info.AddValue("unitName", this.Name);
			info.AddValue("Type", this._type);
			info.AddValue("PrefIndex", this.PrefIndex);
			info.AddValue("Color", this.Color.Color.ToString());
			info.AddValue("Min", this.Min);
			info.AddValue("Max", this.Max);
			info.AddValue("ApplyScale", this.ApplyScale);
		}
	}
}
