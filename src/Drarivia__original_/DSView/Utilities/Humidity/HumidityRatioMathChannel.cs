/*
 * Computes a humidity-derived value for each sample from a dry-bulb temperature channel, a
 * wet-bulb temperature channel and a pressure. The pressure comes either from a fixed value or
 * from a third channel. Three parallel slots (the datasets and their channel indices) are filled
 * through AssignDataset, which also moves the DataPointsAdded subscription and triggers
 * Recalculate. DoCalculation clamps the temperatures and normalises the pressure to absolute
 * pascals. It then gets a humidity ratio from PsychroLib and hands it to a subclass's
 * ConvertFromHumidityRatio. Pressure and temperature settings survive serialization and are
 * restored before a recalculation.
 */
namespace LORRIRIA.Reports.DSViewStates
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Runtime.Serialization;

	using VelleNix;
	using static VelleNix.Extensions;
	using VelleNix.Units;
	using MTCommon.Extensions;
	using PsychroLib;

	[Serializable]
	public abstract class HumidityRatioMathChannel : DSViewStateMultiMathChannel
	{
		/// <summary>
		/// GetObjectData writes these keys as string literals, so the literals there must stay
		/// identical to these constants, including the lowercase "v" in the pressure value key.
		/// </summary>
		private const string TemperatureSourceSerializationName = "TemperatureSource";
		private const string PressureSourceSerializationName = "PressureSource";
		private const string PressureUnitSerializationName = "PressureUnit";
		private const string PressureValueSerializationName = "Pressurevalue";

		/// <summary>
		/// DoCalculation clamps the dry-bulb reading to this range before calling PsychroLib.
		/// </summary>
		private const double MinDryBulbTemperatureCelsius = -100;
		private const double MaxDryBulbTemperatureCelsius = 200;

		private const int DefaultChannelIndex = -1;

		/// <summary>
		/// Positions used for the dataset slots, for channelIndices and for the values list passed
		/// to DoCalculation.
		/// </summary>
		public const int DryBulbIndex = 0;
		public const int WetBulbIndex = 1;
		public const int PressureIndex = 2;

		private double _pressureValue;
		private PressureSource _pressureSource;
		/// <summary>
		/// Read-only wrapper over channelIndices, created lazily by ChannelIndices.
		/// </summary>
		private ReadOnlyCollection<int> _readOnlyChannelIndices;
		private TemperatureSource _temperatureSource;
		private Unit _pressureUnit;

		/// <summary>
		/// PsychroLib in SI mode expects degrees Celsius and pascals, which is why DoCalculation
		/// converts everything to those units.
		/// </summary>
		protected Psychrometrics _calc = new Psychrometrics(UnitSystem.SI);

		public HumidityRatioMathChannel()
		{
			TemperatureSource = TemperatureSource.Channels;
			PressureSource = PressureSource.Value;
			PressureUnit = PascalsA.Instance;
			// PressureUnit must be set first, because the default of one atmosphere is expressed
			// in that unit (pascals).
			PressureValue = AtmospheresA.Instance.Convert(1, PressureUnit, new object[0]);

			// Pre-sizes both lists to three empty entries (a null dataset and channel -1) so that
			// index lookups in AssignDataset, HasDataset and GetUnit stay in range.
			_Datasets.AddMany(Enumerable.Repeat<Dataset>((Dataset)null, 3));
			channelIndices.AddRange(Enumerable.Repeat<int>(-1, 3));
		}

		protected HumidityRatioMathChannel(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Entries are matched by name in any order and unknown names are skipped; a missing
			// key leaves its field at the type default, for example a null unit when none was
			// written.
			SerializationInfoEnumerator enumerator = info.GetEnumerator();
			while (enumerator.MoveNext())
			{
				SerializationEntry entry = enumerator.Current;
				switch (entry.Name)
				{
					case TemperatureSourceSerializationName:
						_temperatureSource = (TemperatureSource)info.GetValue(entry.Name, typeof(TemperatureSource));
						break;
					case PressureSourceSerializationName:
						_pressureSource = (PressureSource)info.GetValue(entry.Name, typeof(PressureSource));
						break;
					case PressureValueSerializationName:
						_pressureValue = info.GetDouble(entry.Name);
						break;
					case PressureUnitSerializationName:
						_pressureUnit = Unit.GetUnitFromBase((UnitBase)info.GetValue(entry.Name, typeof(UnitBase)));
						break;
				}
			}

			// Restoring state is not a user edit, so Modified is reset after the recalculation.
			Recalculate();
			Modified = false;
		}

		public TemperatureSource TemperatureSource
		{
			get
			{
				return this._temperatureSource;
			}
			set
			{
				// Each setter does nothing on an unchanged value; otherwise it notifies,
				// recalculates and marks the object modified.
				if (this._temperatureSource == value)
				{
					return;
				}
				_temperatureSource = value;
				OnPropertyChanged("TemperatureSource");
				Recalculate();
				Modified = true;
			}
		}

		public PressureSource PressureSource
		{
			get
			{
				return this._pressureSource;
			}
			set
			{
				if (this._pressureSource == value)
				{
					return;
				}
				_pressureSource = value;
				OnPropertyChanged("PressureSource");
				Recalculate();
				Modified = true;
			}
		}

		public Unit PressureUnit
		{
			get
			{
				return this._pressureUnit;
			}
			set
			{
				if (this._pressureUnit == value)
				{
					return;
				}
				this._pressureUnit = value;
				this.OnPropertyChanged("PressureUnit");
				// In channel mode the pressure comes from the channel's own unit, so this setting
				// does not affect results and no recalculation is needed.
				if (this.PressureSource == PressureSource.Value)
				{
					this.Recalculate();
				}
				this.Modified = true;
			}
		}

		public double PressureValue
		{
			get
			{
				return this._pressureValue;
			}
			set
			{
				if (this._pressureValue == value)
				{
					return;
				}
				this._pressureValue = value;
				this.OnPropertyChanged("Pressure");
				if (this.PressureSource == PressureSource.Value)
				{
					this.Recalculate();
				}
				this.Modified = true;
			}
		}

		internal ReadOnlyCollection<int> ChannelIndices
		{
			get
			{
				ReadOnlyCollection<int> readOnlyChannelIndices;
				if ((readOnlyChannelIndices = this._readOnlyChannelIndices) == null)
				{
					ReadOnlyCollection<int> readOnlyCollection;
					// The wrapper reflects later writes to channelIndices, so it can be cached.
					readOnlyChannelIndices = (readOnlyCollection = new ReadOnlyCollection<int>(this.channelIndices));
					this._readOnlyChannelIndices = readOnlyCollection;
				}
				return readOnlyChannelIndices;
			}
		}

		public bool HasDataset(Dataset dataset, int channelIndex, int dataIndex)
		{
			if (dataIndex >= this._Datasets.Count)
			{
				return false;
			}
			// True only when both the dataset and its channel index match the slot; an index past
			// the end returns false.
			return this._Datasets[dataIndex] == dataset && this.channelIndices[dataIndex] == channelIndex;
		}

		public void AssignDataset(Dataset dataset, int channelIndex, int dataIndex)
		{
			if (dataIndex >= _Datasets.Count)
			{
				return;
			}
			Dataset currentDataset = this._Datasets[dataIndex];
			int currentChannelIndex = this.channelIndices[dataIndex];

			if (currentDataset == dataset && currentChannelIndex == channelIndex)
			{
				return;
			}
			// Moves the DataPointsAdded handler from the old dataset to the new one, so only
			// assigned datasets trigger updates.
			if (currentDataset != null)
			{
				currentDataset.DataPointsAdded -= set_DataPointAdded;
			}
			if (dataset != null)
			{
				dataset.DataPointsAdded += set_DataPointAdded;
			}
			this._Datasets[dataIndex] = dataset;
			this.channelIndices[dataIndex] = channelIndex;
			// A new pressure channel is ignored while a fixed value is used, so recalculation is
			// skipped in that case.
			if (dataIndex != 2 || this.PressureSource == PressureSource.Channel)
			{
				Recalculate();
			}
		}

		public void ClearDataset(int dataIndex)
		{
			// Null and -1 restore the empty slot state set by the constructor and detach the event
			// handler.
			AssignDataset(null, -1, dataIndex);
		}

		protected override Unit GetUnit(int index)
		{
			Unit localUnit;
			// Slots 0 and 1 are always Celsius. Any other index except 2 uses the channel's own
			// Unit. Slot 2 uses the assigned channel's display unit in channel mode, falling back
			// to absolute pascals.
			if (index >= 0 && index <= 1)
			{
				localUnit = TemperatureC.Instance;
			}
			else if (index != 2)
			{
				localUnit = Unit;
			}
			else if (PressureSource != PressureSource.Channel)
			{
				localUnit = PascalsA.Instance;
			}
			else
			{
				int channelIndex = channelIndices[2];
				localUnit = Datasets[2]?.Device.Channels[channelIndex].DisplayUnit ?? PascalsA.Instance;
			}
			return localUnit;
		}

		protected override int GetSetLength()
		{
			Dataset dry_bulb = Datasets[DryBulbIndex];
			Dataset wet_bulb = Datasets[WetBulbIndex];
			// A length of zero means nothing is computed until both temperatures are assigned,
			// plus a pressure dataset when in channel mode.
			if (dry_bulb == null || wet_bulb == null)
			{
				return 0;
			}
			if (PressureSource == PressureSource.Channel && Datasets[PressureIndex] == null)
			{
				return 0;
			}
			return base.GetSetLength();
		}

		protected override bool CanAddChannel(Dataset d, int channel)
		{
			return true;
		}

		override protected double DoCalculation(IList<double> values)
		{
			double dryBulbTemperatureCelsius = values[DryBulbIndex];
			double wetBulbTemperatureCelsius = values[WetBulbIndex];
			double pressurePascals = values[PressureIndex];

			// Missing temperature samples yield NaN rather than a guessed value.
			if (double.IsNaN(dryBulbTemperatureCelsius) || double.IsNaN(wetBulbTemperatureCelsius))
			{
				return double.NaN;
			}

			dryBulbTemperatureCelsius = Math.Min(dryBulbTemperatureCelsius, MaxDryBulbTemperatureCelsius);
			dryBulbTemperatureCelsius = Math.Max(dryBulbTemperatureCelsius, MinDryBulbTemperatureCelsius);

			// Wet-bulb cannot exceed dry-bulb. For example, dry 250 is first clamped to 200, and
			// wet 30 with dry 25 becomes 25.
			wetBulbTemperatureCelsius = Math.Min(wetBulbTemperatureCelsius, dryBulbTemperatureCelsius);

			// A NaN pressure sample falls back to the fixed value rather than producing NaN.
			if (PressureSource != PressureSource.Channel || double.IsNaN(pressurePascals))
			{
				pressurePascals = PressureUnit.Convert(PressureValue, PascalsA.Instance, new object[0]);
			}
			else if (PressureSource == PressureSource.Channel)
			{
				Unit dataUnit = GetUnit(PressureIndex);
				if (dataUnit.Type == UnitType.GaugePressure)
				{
					// Gauge readings are converted to gauge pascals and then offset by one
					// atmosphere to make them absolute, so a reading of 0 gauge becomes one
					// atmosphere absolute.
					pressurePascals = dataUnit.Convert(pressurePascals, PascalsG.Instance, new object[0])
									  + AtmospheresG.Instance.Convert(1, PascalsG.Instance, new object[0]);
				}
				else
				{
					pressurePascals = dataUnit.Convert(pressurePascals, PascalsA.Instance, new object[0]); // the channel's readings come in its own unit
				}
			}
			// The humidity ratio is mass of water vapour per mass of dry air.
			double humidity_ratio = _calc.GetHumRatioFromTWetBulb(dryBulbTemperatureCelsius, wetBulbTemperatureCelsius, pressurePascals);
			return ConvertFromHumidityRatio(humidity_ratio,
											dryBulbTemperatureCelsius,
											wetBulbTemperatureCelsius,
											pressurePascals);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("TemperatureSource", TemperatureSource);
			info.AddValue("PressureSource", PressureSource);
			info.AddValue("Pressurevalue", PressureValue);
			// A null unit is left out, and the deserializing constructor then leaves _pressureUnit
			// null.
			if (PressureUnit != null)
			{
				info.AddValue("PressureUnit", PressureUnit.Base);
			}
		}

		/// <summary>
		/// Receives the clamped temperatures and the absolute pressure in pascals alongside the
		/// ratio, so subclasses can derive other psychrometric quantities.
		/// </summary>
		protected abstract double ConvertFromHumidityRatio(double humidityRatio,
														   double dryBulbTemperatureCelsius,
														   double wetBulbTemperatureCelsius,
														   double pressurePascals);
	}
}
