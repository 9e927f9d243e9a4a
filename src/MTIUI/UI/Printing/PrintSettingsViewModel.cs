/*
 * Holds the user's print choices for a report: orientation, margin and page size, plus a cloned
 * PrintTicket. Choosing an orientation or page size writes it into that ticket. The main
 * constructor finds a print queue and reads its capabilities to list page sizes, and fills in a
 * missing orientation. Without capabilities, the list holds only the ticket's own size. Both
 * public constructors end in SetSelections, which matches the given options against the lists.
 * GetOptions turns the current state back into a PrintOptions.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

using MTControls.Helpers;

using MTCommon;

#endregion

namespace LORRIRIA.Printing
{
	public class PrintSettingsViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// The two orientations SetSelections can match; a ticket with any other or no orientation
		/// leaves none selected.
		/// </summary>
		private OrientationITHolder[] _orientiations = new OrientationITHolder[] {
			new OrientationITHolder { Orientation = PageOrientation.Portrait, Text = PrintingRes.Portrait },
			new OrientationITHolder { Orientation = PageOrientation.Landscape, Text = PrintingRes.Landscape }
		};

		/// <summary>
		/// Values are WPF device-independent units (1/96 inch), given as left, top, right, bottom.
		/// Normal is one inch all round and Narrow half an inch. Moderate is 0.75 inch left and
		/// right with one inch top and bottom. The collection grows when custom margins are added.
		/// </summary>
		private ObservableCollection<ThicknessITHolder> _thicknesses = new ObservableCollection<ThicknessITHolder>(new[]{
			new ThicknessITHolder() { Thickness = new Thickness(96), Text = PrintingRes.Normal},
			new ThicknessITHolder() { Thickness = new Thickness(48), Text = PrintingRes.Narrow},
			new ThicknessITHolder() {Thickness = new Thickness(72, 96, 72, 96), Text = PrintingRes.Moderate},
			new ThicknessITHolder() {Thickness = new Thickness(192, 96, 192, 96), Text = PrintingRes.Wide}
		});

		private OrientationITHolder _selectedOrientation;
		private ThicknessITHolder _selectedThickness;

		private PageSizeITHolder[] _availablePageSizes;
		private PageSizeITHolder _selectedPageSize;
		private PrintTicket _printTicket;

		/// <summary>
		/// Shared setup for both public constructors.
		/// </summary>
		private PrintSettingsViewModel()
		{
			SetCustomMargin = new RelayCommand(SetCustomMarginSize);
		}

		public PrintSettingsViewModel(PrintOptions printOptions) : this()
		{
			// Cloned so that selection changes never alter the caller's ticket.
			PrintTicket printTicket = printOptions.PrintTicket.Clone();
			_printTicket = printTicket;

			// When the dialog offers no queue and printers are installed, the first local queue is
			// used instead. Lookup failures are shown to the user, and capabilities then stay
			// null.
			var pd = new PrintDialog();

			PrintCapabilities capabilities = null;
			PrintQueue pq = pd.PrintQueue;

			var queue = pq;
			try
			{
				if (queue == null && PrinterSettings.InstalledPrinters.Count > 0)
				{
					var queues = new LocalPrintServer().GetPrintQueues();
					queue = queues.FirstOrDefault();
				}

				if (queue != null)
				{
					capabilities = queue.GetPrintCapabilities(printTicket);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Extensions.GetInnerMessage(ex));
			}

			// A missing orientation is taken from the queue's user ticket, then its default
			// ticket. With no queue it becomes Portrait; if neither ticket has one, it stays null.
			if (printTicket.PageOrientation == null)
			{
				if (queue != null)
				{
					if (queue.UserPrintTicket.PageOrientation.HasValue)
						printTicket.PageOrientation = queue.UserPrintTicket.PageOrientation.Value;
					else if (queue.DefaultPrintTicket.PageOrientation.HasValue)
						printTicket.PageOrientation = queue.DefaultPrintTicket.PageOrientation.Value;
				}
				else
				{
					printTicket.PageOrientation = PageOrientation.Portrait;
				}
			}

			var pageSizeList = new List<PageSizeITHolder>();
			if (capabilities != null)
			{
				foreach (var pageMediaSize in capabilities.PageMediaSizeCapability)
				{
					// Missing width or height become 0, and the text comes from the media-size
					// name cast to PageMediaSizeNameDesc.
					pageSizeList.Add(
						new PageSizeITHolder() { Size = pageMediaSize, Text = ((PageMediaSizeNameDesc)pageMediaSize.PageMediaSizeName.GetValueOrDefault()).GetDescription(), Height = pageMediaSize.Height.GetValueOrDefault(),  Width=pageMediaSize.Width.GetValueOrDefault()});
				}
			}
			else
			{
				//default to settings
				PageMediaSize pageMediaSize = printTicket.PageMediaSize;
				// Exactly one entry: the ticket's own media size.
				pageSizeList.Add(
						new PageSizeITHolder() { Size = pageMediaSize, Text = ((PageMediaSizeNameDesc)pageMediaSize.PageMediaSizeName.GetValueOrDefault()).GetDescription(), Height = pageMediaSize.Height.GetValueOrDefault(), Width = pageMediaSize.Width.GetValueOrDefault()});
			}

			_availablePageSizes = pageSizeList.ToArray();
			SetSelections(printOptions);
		}

		/// <summary>
		/// Uses the caller's page-size list and queries no printer, so the ticket's orientation is
		/// not filled in.
		/// </summary>
		public PrintSettingsViewModel(PrintOptions settings, IEnumerable<PageSizeITHolder> pageSizes)
			: this()
		{
			_printTicket = settings.PrintTicket.Clone();
			_availablePageSizes = pageSizes.ToArray();
			SetSelections(settings);
		}

		public OrientationITHolder[] Orientations
		{
			get { return _orientiations; }
		}

		public OrientationITHolder SelectedOrientation
		{
			get { return _selectedOrientation; }
			set
			{
				if (value == _selectedOrientation) return;
				_selectedOrientation = value;
				// Value must be non-null, since its orientation is copied straight into the
				// ticket.
				_printTicket.PageOrientation = _selectedOrientation.Orientation;
				OnPropertyChanged("SelectedOrientation");
			}
		}

		public ReadOnlyObservableCollection<ThicknessITHolder> Thicknesses
		{
			// Each get wraps a new read-only view over the same collection, so custom margins
			// added later still show.
			get { return new ReadOnlyObservableCollection<ThicknessITHolder>(_thicknesses); }
		}

		public ThicknessITHolder SelectedThickness
		{
			get { return _selectedThickness; }
			set
			{
				if (value == _selectedThickness) return;
				_selectedThickness = value;
				// The margin is not stored in the ticket; it travels only through GetOptions and
				// the preview's Padding.
				OnPropertyChanged("SelectedThickness");
			}
		}

		public PageSizeITHolder[] AvailablePageSizes
		{
			get { return _availablePageSizes; }
		}

		public PageSizeITHolder SelectedPageSize
		{
			get { return _selectedPageSize; }
			set
			{
				if (value == _selectedPageSize) return;
				_selectedPageSize = value;
				// Value must be non-null; its media size replaces the ticket's.
				_printTicket.PageMediaSize = _selectedPageSize.Size;
				OnPropertyChanged("SelectedPageSize");
			}
		}

		internal PrintTicket PrintTicket
		{
			get { return _printTicket; }
		}

		public ICommand SetCustomMargin { get; private set; }

		/// <summary>
		/// Returns a clone of the ticket, so the result does not change with later selections.
		/// SelectedThickness is never null here, because SetSelections always picks or adds one.
		/// </summary>
		public PrintOptions GetOptions()
		{
			PrintOptions options = new PrintOptions();
			options.PrintTicket = _printTicket.Clone();
			options.Margin = SelectedThickness.Thickness;
			return options;
		}

		private void SetCustomMarginSize(object nullObj)
		{
			var dlg = new PrintMarginInputDialog();
			if (dlg.ShowDialog() == true)
			{
				AddCustomMarginSize(dlg.MarginResult);
			}
		}

		/// <summary>
		/// Each call appends a new entry, even when an equal margin is already listed, and selects
		/// it.
		/// </summary>
		private void AddCustomMarginSize(Thickness margin)
		{
			var holder = new ThicknessITHolder { Thickness = margin, Text = PrintingRes.CustomMargin };
			_thicknesses.Add(holder);
			SelectedThickness = holder;
		}

		/// <summary>
		/// Page size is matched by media name only and orientation by exact value; no match leaves
		/// null. Fields are set directly, so no change notice is raised except when a custom margin
		/// is added. For example, a margin of (72,96,72,96) selects Moderate, while 50 on every
		/// side adds and selects a new custom entry.
		/// </summary>
		private void SetSelections(PrintOptions settings)
		{
			var printTicket = settings.PrintTicket;
			_selectedPageSize = AvailablePageSizes.FirstOrDefault(a => a.Size.PageMediaSizeName == printTicket.PageMediaSize.PageMediaSizeName);
			_selectedOrientation = Orientations.FirstOrDefault(a => a.Orientation == printTicket.PageOrientation);
			var margin = Thicknesses.FirstOrDefault(a => a.Thickness == settings.Margin);
			if (margin != null)
				_selectedThickness = margin;
			else
				AddCustomMarginSize(settings.Margin);
		}
	}
}
