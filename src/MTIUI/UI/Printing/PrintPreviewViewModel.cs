/*
 * Builds the print preview for a report and sends it to a printer. The preview renders the
 * ReportPaginator into an in-memory XPS package and exposes the result as Document. It first
 * applies the page size and margin from a PrintSettingsViewModel. Any property change on that
 * settings object, or a change to ShowLegend, triggers a new render. The stream, package and
 * PackageStore entry are shared state: each render tears down the previous set, and Dispose
 * releases the last one and unsubscribes from the settings.
 */
#region Namespaces

using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using MTControls.Helpers;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using MTCommon;

#endregion

namespace LORRIRIA.Printing
{
	public class PrintPreviewViewModel : NotifyPropertyChangedBase, IDisposable
	{
		#region Private Fields

		private IDocumentPaginatorSource _Document;
		private ReportPaginator _paginator;

		#endregion

		#region Constructors

		/// <summary>
		/// Paginator and the settings object must be assigned before ForceDocumentRefresh, which
		/// reads both, so the first preview exists as soon as construction ends.
		/// </summary>
		public PrintPreviewViewModel(ReportPaginator element, PrintOptions printOptions, bool showLegend)
		{
			PrintMe = new RelayCommand(PrintDocument);
			SetDefaultCommand = new RelayCommand(SetDefault);
			Paginator = element;
			_settingsViewModel = new PrintSettingsViewModel(printOptions);
			_settingsViewModel.PropertyChanged += SettingsViewModel_PropertyChanged;
			_showLegend = showLegend;
			ForceDocumentRefresh();
		}

		#endregion

		#region Properties
		public IDocumentPaginatorSource Document
		{
			get { return _Document; }
			set
			{
				if (value == _Document) return;
				_Document = value;
				OnPropertyChanged("Document");
			}
		}
		public ReportPaginator Paginator
		{
			get { return _paginator; }
			set
			{
				if (value == _paginator) return;
				_paginator = value;
				OnPropertyChanged("Paginator");
			}
		}
		public ICommand PrintMe { get; private set; }
		public ICommand SetCustomMargin { get; private set; }
		public ICommand SetDefaultCommand { get; private set; }
		public PrintSettingsViewModel SettingsViewModel
		{
			get { return _settingsViewModel; }
		}
		public bool HasLegend
		{
			// True only for graph reports; ForceDocumentRefresh relies on this to cast Paginator
			// to MTGraphPaginator.
			get { return Paginator.Report.Type == ReportType.Graph; }
		}
		public bool ShowLegend
		{
			get { return _showLegend; }
			// An actual change re-renders the preview so the legend appears or disappears at once.
			set
			{
				if(_showLegend == value)
					return;

				_showLegend = value;
				OnPropertyChanged("ShowLegend");
				ForceDocumentRefresh();
			}
		}
		#endregion

		#region Functions

		/// <summary>
		/// The selected size and orientation go into the dialog's ticket only after the user
		/// confirms; a null selection keeps the dialog's own value. The audit entry is written only
		/// when printing returns without an exception.
		/// </summary>
		private void PrintDocument(object o)
		{
			var dialog = new PrintDialog();
			dialog.UserPageRangeEnabled = true;
			if (dialog.ShowDialog() == true)
			{
				PageSizeITHolder size = _settingsViewModel.SelectedPageSize;
				OrientationITHolder orientation = _settingsViewModel.SelectedOrientation;

				if (size != null)
				{
					dialog.PrintTicket.PageMediaSize = size.Size;
				}

				if (orientation != null)
				{
					dialog.PrintTicket.PageOrientation = orientation.Orientation;
				}

				try
				{
					// A user page range wraps the paginator so that only the chosen pages are
					// sent.
					if (dialog.PageRangeSelection == PageRangeSelection.UserPages)
						dialog.PrintDocument(new PageRangeDocumentPaginator(Paginator, dialog.PageRange), Paginator.Report.Title);
					else
						dialog.PrintDocument(Paginator, Paginator.Report.Title);
					Security.Secure.WriteToAuditTrail(string.Format(AuditTrailRes.PrintedReportFormat, Paginator.Report.Title));
				}
				catch (PrintQueueException)
				{
					MessageBox.Show(PrintingRes.ReportCouldNotBePrinted, Resources.UnableToPrint);
				}
				catch (Exception ex)
				{
					MessageBox.Show(String.Format(PrintingRes.ReportCouldNotBePrintedErrorFormat, ex.Message), Resources.UnableToPrint);
				}
			}
		}

		/// <summary>
		/// Saves the current size and padding before applying new ones. If rendering throws, both
		/// are put back and the preview is rendered again with them before the message is shown.
		/// </summary>
		private void ForceDocumentRefresh()
		{
			Size thePageSize = Paginator.PageSize;
			Thickness thePadding = Paginator.Padding;
			// The page size comes from the settings' print ticket; the margin comes from the
			// selected thickness, which is not part of that ticket.
			Paginator.PageSize = PrintHelper.GetPrintSize(_settingsViewModel.PrintTicket);
			Paginator.Padding = _settingsViewModel.SelectedThickness.Thickness;

			if(HasLegend)
				(Paginator as MTGraphPaginator).UpdateLegendVisibility(ShowLegend);

			try
			{
				Document = GetPrintDocument(Paginator.GetPreviewPaginator());
			}
			catch (Exception ex)
			{
				Paginator.PageSize = thePageSize;
				Paginator.Padding = thePadding;
				Document = GetPrintDocument(Paginator.GetPreviewPaginator());
				MessageBox.Show(PrintingRes.UnableToLoadPrintPreviewColon + "\r\n\r\n" + Extensions.GetInnerMessage(ex) + Environment.NewLine + Environment.NewLine +
				PrintingRes.PreviousSettingsRestored, Resources.UnableToLoad);
				return;
			}
		}

		/// <summary>
		/// Any earlier package is torn down first, because PackageStore.AddPackage rejects a URI
		/// that is already registered and every render uses the same one. The new package and
		/// stream stay open and registered until the next FinishPrintDocument, so the returned
		/// sequence stays backed by them.
		/// </summary>
		private FixedDocumentSequence GetPrintDocument(DocumentPaginator data)
		{
			if (_currentDocument != null)
				FinishPrintDocument();

			xpsStream = new MemoryStream();
			package = Package.Open(xpsStream, FileMode.Create, FileAccess.ReadWrite);
			PackageStore.AddPackage(packageUri, package);
			_currentDocument = new XpsDocument(package, CompressionOption.Maximum, PACKAGE_URI_STRING);
			XpsDocumentWriter xpsDocWriter = XpsDocument.CreateXpsDocumentWriter(_currentDocument);
			PrintTicket ticket = new PrintTicket();
			// The ticket's media size copies the paginator's page size, so the written pages keep
			// the preview dimensions.
			ticket.PageMediaSize = new PageMediaSize(data.PageSize.Width, data.PageSize.Height);
			xpsDocWriter.Write(data, ticket);
			var doc = _currentDocument.GetFixedDocumentSequence();
			_currentDocument.Close();
			return doc;
		}

		/// <summary>
		/// Unregisters the URI, then disposes the package and then the stream. Each step is
		/// null-guarded, so a second call does nothing.
		/// </summary>
		private void FinishPrintDocument()
		{
			if (_currentDocument != null)
			{
				PackageStore.RemovePackage(packageUri);
				_currentDocument = null;
			}

			if (package != null)
			{
				((IDisposable)package).Dispose();
				package = null;
			}

			if (xpsStream != null)
			{
				xpsStream.Dispose();
				xpsStream = null;
			}
		}
		/// <summary>
		/// On confirmation, stores the legend flag and the current options under this report's
		/// type. The settings are then written back through the Preferences.PrintSettings setter.
		/// </summary>
		private void SetDefault(object o)
		{
			if (MessageBox.Show(Resources.ConfirmChangeDefault, CoolingFlagsRes.ChangeDefaultCoolingFlagsTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				ReportPrintOptions reportSettings = Preferences.PrintSettings;
				reportSettings.ShowLegend = ShowLegend;

				PrintOptions options = _settingsViewModel.GetOptions();
				reportSettings.UpdateSettings(Paginator.Report.Type, options);
				Preferences.PrintSettings = reportSettings;
			}
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Fixed key for the package in PackageStore and URI of the XpsDocument; a new package can
		/// be added only after the previous one is removed.
		/// </summary>
		const string PACKAGE_URI_STRING = "memorystream://data.xps";
		private MemoryStream xpsStream;
		private Package package;
		private XpsDocument _currentDocument;
		private readonly Uri packageUri = new Uri(PACKAGE_URI_STRING);
		private PrintSettingsViewModel _settingsViewModel;
		private bool _showLegend;

		#endregion

		/// <summary>
		/// Reacts to every property change, including margin, page size and orientation, by
		/// re-rendering.
		/// </summary>
		private void SettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ForceDocumentRefresh();
		}

		/// <summary>
		/// Releases the preview package and detaches from the settings so they no longer trigger
		/// renders.
		/// </summary>
		public void Dispose()
		{
			FinishPrintDocument();
			_settingsViewModel.PropertyChanged -= SettingsViewModel_PropertyChanged;
		}
	}
}
