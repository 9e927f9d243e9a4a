/*
 * Abstract base for report paginators. It stores the report, page size and padding, and calls a
 * subclass hook whenever either value changes. A static factory picks the subclass from the
 * report's runtime type, taking margins from saved preferences.
 */
#region Namespaces

using LORRIRIA.Reports;
using System;
using System.Windows;
using System.Windows.Documents;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Statistics;

#endregion

namespace LORRIRIA.Printing
{
	public abstract class ReportPaginator : DocumentPaginator, IDisposable
	{
		private MTReport _report;
		private Thickness _padding;
		private Size _pageSize;

		/// <summary>
		/// Setting the properties here runs the overridden change hooks before the subclass
		/// constructor body. A value equal to the default (zero size, zero thickness) runs no hook.
		/// </summary>
		public ReportPaginator(MTReport report, Size pageSize, Thickness padding)
		{
			_report = report;
			PageSize = pageSize;
			Padding = padding;
		}

		public MTReport Report
		{
			get { return _report; }
		}

		/// <summary>
		/// Subclasses may return another paginator for the preview.
		/// </summary>
		public virtual DocumentPaginator GetPreviewPaginator()
		{
			return this;
		}

		public override IDocumentPaginatorSource Source
		{
			get { return new DocumentPaginatorSource(this); }
		}

		/// <summary>
		/// Only graph paginators receive the saved legend flag; any other report type throws
		/// ArgumentException.
		/// </summary>
		public static ReportPaginator GetPaginator(MTReport report, Size pageSize)
		{
			if (report is MTGraph)
				return new MTGraphPaginator((MTGraph)report, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Graph).Margin, Preferences.PrintSettings.ShowLegend);
			else if (report is MTGrid)
				return new MTGridPaginator(report as MTGrid, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Grid).Margin);
			else if (report is MTStatisticsView)
				return new MTStatisticsPaginator(report as MTStatisticsView, pageSize, Preferences.PrintSettings.GetSettings(ReportType.Statistics).Margin);
			else
				throw new ArgumentException(ExceptionsRes.UnrecognizedReport);
		}

		public Thickness Padding
		{
			get { return _padding; }
			set
			{
				if (_padding == value)
					return;

				_padding = value;
				OnPaddingChanged();
			}
		}

		/// <summary>
		/// Sealed so an actual change always reaches OnPageSizeChanged.
		/// </summary>
		public sealed override Size PageSize
		{
			get { return _pageSize; }
			set
			{
				if (_pageSize == value)
					return;

				_pageSize = value;
				OnPageSizeChanged();
			}
		}

		protected abstract void OnPaddingChanged();

		protected abstract void OnPageSizeChanged();

		protected abstract void OnDispose();

		/// <summary>
		/// Cleanup is delegated entirely to the subclass.
		/// </summary>
		public void Dispose()
		{
			OnDispose();
		}
	}
}
