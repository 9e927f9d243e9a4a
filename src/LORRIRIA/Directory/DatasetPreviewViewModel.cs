/*
 * Wraps a database Dataset for preview lists, turning its stored fields into display values and
 * passing on its change notifications. Dates are decoded from binary DateTime values. RelativeDate
 * sorts the start time into Today, Yesterday, a weekday, last week or older. All instances share
 * one lazily loaded preview icon.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VelleNix;
using LORRIRIA.Database;
using Dataset = LORRIRIA.Database.Dataset;
using LORRIRIA.Helper_Classes;
using MTCommon;
using MTCommon.Extensions;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Viewmodel for dataset previews
    /// </summary>
    public class DatasetPreviewViewModel : NotifyPropertyChangedBase, IDragPreviewImage
    {
        /// <summary>Constructor</summary>
        public DatasetPreviewViewModel(Dataset dataset, CommandsViewModel ChildCommands)
        {
            _dataset = dataset;
            // Bound views refresh through this subscription whenever a dataset property changes.
            _dataset.PropertyChanged += _dataset_PropertyChanged;
            CommandsVM = ChildCommands;
        }

        
#region Accessors

        void _dataset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The dataset's property name is passed on unchanged, so only view-model properties
            // with the same name refresh; the next line adds the one alias.
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == "StartTime")
                OnPropertyChanged("Start_Time"); // the list reads the start under this name
        }

        public CommandsViewModel CommandsVM { get; private set; }
        private Dataset _dataset;
        internal Dataset Dataset => _dataset;
        public string Model => _dataset.DeviceType;
        public string Device_Name => _dataset.User_DeviceID;
        public string Last_Calibrated
        {
            get
            {
                // If the decoded value has Unspecified kind, it is treated as UTC so that
                // ToUniversalTime does not shift it by the local offset.
                DateTime lastCal = DateTimeExtensions.FromUTCBinary(_dataset.Last_Cal);
                if (lastCal.Kind == DateTimeKind.Unspecified)
                    lastCal = DateTime.SpecifyKind(lastCal, DateTimeKind.Utc);

                // Values at or before MTEPOCH count as never calibrated; any later value is shown
                // as a local short date.
                return lastCal.ToUniversalTime() <= VelleNix.Extensions.MTEPOCH ? Properties.Resources.Never : lastCal.ToLocalTime().ToString(Helpers.GetShortDateFormat());
            }
        }
        public Device.ReadingRateInfo ReadingRate => new Device.ReadingRateInfo(_dataset.ReadingRate);
        public long Readings => _dataset.Readings;
        public string Device_Serial => _dataset.Serial;
        public System.DateTime Start_Time => _dataset.StartTime.FromUTCBinary();

        public System.DateTime DownloadTime
        {
            get
            {
                // A missing download time gives the MinValueUTC value instead of null.
                if (!_dataset.DownloadTime.HasValue)
                    return DateTimeExtensions.MinValueUTC;

                // Unlike the other dates here, this one is decoded with DateTime.FromBinary and
                // then converted to local time.
                return DateTime.FromBinary(_dataset.DownloadTime.Value).ToLocalTime();
            }
        }

        public long Triggers => _dataset.Triggers;

        public DatasetRelativeDate RelativeDate
        {
            get
            {
                DateTime local_time;
                DateTime today = DateTime.Now;

                if ((today.Year == this.Start_Time.Year) && (today.DayOfYear == this.Start_Time.DayOfYear))
                    return DatasetRelativeDate.Today;

                // The Yesterday test needs the same year and a day-of-year difference of one. A
                // start on 31 December viewed on 1 January fails this test and falls through to
                // the week checks.
                if ((today.Year == this.Start_Time.Year) && (today.DayOfYear == this.Start_Time.DayOfYear + 1))
                    return DatasetRelativeDate.Yesterday;

                //Less than a week ago, return what day it was
                if (Start_Time.IsDuringThisWeek())
                {
                    local_time = this.Start_Time;
                    // The cast keeps DayOfWeek's number (Sunday 0 to Saturday 6), so the
                    // DatasetRelativeDate members with those values act as weekday groups.
                    return (DatasetRelativeDate)(local_time.DayOfWeek);
                }

                //Less than 2 weeks ago, return 'Last Week'
                if (Start_Time.IsDuringLastWeek())
                    return DatasetRelativeDate.LastWeek;

                //More than 2 week ago, return 'Older'
                return DatasetRelativeDate.Older;
            }
        }

        public bool IsRealTime => _dataset.IsRealtime;

        /// <summary>
        /// The field is static, so the bitmap is created on first access and shared by every
        /// preview.
        /// </summary>
        private static ImageSource _previewImage = null;
        public ImageSource PreviewImage
        {
            get
            {
                if (_previewImage == null)
                    _previewImage = new BitmapImage(new Uri("/Images/Datasheet_Icon32x32.png", UriKind.RelativeOrAbsolute));

                return _previewImage;
            }
        }
        public string PreviewName => Device_Name;
        #endregion
    }
}
