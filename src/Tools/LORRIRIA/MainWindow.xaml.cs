/*
 * Ribbon command handlers for the main window. Each CanExecute handler turns its command on only
 * when the current selection or the CurrentReport meets its conditions and the trial has not
 * expired. Each Executed handler then acts on the selected devices in lstDevices or on the
 * CurrentReport and its Children collection. Both copy-to-Excel commands go through CopyToExcel,
 * which checks the Excel version, sets size limits, asks about a chart, builds the workbook on a
 * progress dialog's worker thread and writes an audit entry when it succeeds.
 * IsCurrentReportOfType and SetCanExecuteZoom hold checks that several handlers share.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using VelleNix;
using VelleNix.Definitions;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using MTControls;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Security;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : RibbonWindow
  {
    private void ZeroAir_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Cast<Device> expects every selected item to be a Device. The Count > 0 test is needed
      // because All returns true on an empty list, which would otherwise turn the command on with
      // nothing selected.
      var devices = lstDevices.SelectedItems.Cast<Device>().ToList();
      e.CanExecute = devices.Count > 0 && IsTechSupportModeEnabled && !Secure.IsTrialExpired && devices.All(a => a is ICO2 && a.COMConnected);
      e.Handled = true;
    }

    private void ZeroAir_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The cast to ICO2 depends on CanExecute having found that every selected device is an ICO2
      // with a COM connection.
      foreach (var device in lstDevices.SelectedItems.Cast<ICO2>())
      {
        device.TriggerFreshAirCalibration();
      }
    }

    private void ZeroCO2_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Uses the same rules as the fresh-air command; only the calibration that gets triggered is
      // different.
      var devices = lstDevices.SelectedItems.Cast<Device>().ToList();
      e.CanExecute = devices.Count > 0 && IsTechSupportModeEnabled && !Secure.IsTrialExpired && devices.All(a => a is ICO2 && a.COMConnected);
      e.Handled = true;
    }

    private void ZeroCO2_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      foreach (var device in lstDevices.SelectedItems.Cast<ICO2>())
      {
        device.TriggerNitrogenCalibration();
      }
    }

    private void BatteryPassivationTest_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      var devices = lstDevices.SelectedItems.Cast<Device>().ToList();
      // Unlike the calibration commands, this one needs each device to be ready and to report the
      // passivation-test feature, not to be a COM-connected ICO2.
      e.CanExecute = devices.Count > 0 && IsTechSupportModeEnabled && !Secure.IsTrialExpired && devices.All(a => a.IsReady && a.Features.CanPerformBatteryPassivationTest);
      e.Handled = true;
    }

    private void BatteryPassivationTest_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      foreach (var device in lstDevices.SelectedItems.Cast<Device_1000R>())
      {
        // Each device's test starts on its own task so the UI thread is not blocked. The returned
        // tasks are not kept or awaited here.
        Task.Factory.StartNew(() => device.PerformBatteryPassivationTest());
      }
    }

    private void ReportPropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = CurrentReport != null && !Secure.IsTrialExpired;
    }

    private void ReportPropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      ReportPropertiesWindow rpw = new ReportPropertiesWindow { DataContext = CurrentReport };
      rpw.ShowDialog();
    }

    private void CopyToExcelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Needs at least one child with time data and the CopyDataToExcel permission; only then does
      // trial expiry decide the result.
      if (CurrentReport != null && CurrentReport.Children.Count > 0 && CurrentReport.Children.Any(a => a.Time.Count > 0) && Secure.CurrentUserHasPermission(UserPermissions.CopyDataToExcel))
      {
        e.CanExecute = !Secure.IsTrialExpired;
      }
      else
      {
        e.CanExecute = false;
      }

    }

    private void CopyToExcelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToExcel(false);
    }

    private void CopySelectedToExcelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Adds two conditions to the full copy: Statistics reports are excluded, and time visibility
      // must be on, because the selected copy is limited by the report's date range.
      if (CurrentReport != null && CurrentReport.Type != ReportType.Statistics && CurrentReport.Children.Count > 0 && CurrentReport.Children.Any(a => a.Time.Count > 0) && CurrentReport.Children.TimeVisibility && Secure.CurrentUserHasPermission(UserPermissions.CopyDataToExcel))
      {
        e.CanExecute = !Secure.IsTrialExpired;
      }
      else
      {
        e.CanExecute = false;
      }
    }

    private void CopySelectedToExcelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      if (CurrentReport != null)
      {
        var validDatasets = CurrentReport.Children.Where(a => a.Time.Count > 0);
        // Min and Max run only over datasets that have data, which CanExecute guarantees exist.
        // All times are converted to UTC so they compare consistently with the range.
        var minTime = validDatasets.Min(a => a.Time.First().ToUniversalTime());
        var maxTime = validDatasets.Max(a => a.Time.Last().ToUniversalTime());
        DateTime start = CurrentReport.Children.DateRangeVM.StartDate.ToUniversalTime();
        DateTime end = CurrentReport.Children.DateRangeVM.EndDate.ToUniversalTime();
        // Stops only when the whole range lies outside the data. If data spans 10:00 to 12:00, a
        // range of 08:00 to 09:00 shows the message, while 09:00 to 11:00 overlaps the data and
        // goes on to export.
        if ((start < minTime && end < minTime) || ((start > maxTime) && (end > maxTime)))
        {
          MessageBox.Show(LORRIRIA.Properties.Resources.NoDataSelectedMessage, LORRIRIA.Properties.Resources.NoDataSelectedTitle);
          return;
        }

        CopyToExcel(true);
      }
    }

    private void CopyToExcel(bool crop)
    {
      var report = CurrentReport; // a report opened by a download while the dialog is shown becomes current
      int excelVersion = Helpers.GetExcelVersion();
      // Versions 1 to 10 are refused. A result of 0 or less passes this check and takes the larger
      // limits below.
      if (excelVersion > 0 && excelVersion < 11)
      {
        MessageBox.Show(LORRIRIA.Properties.Resources.UnsupportedExcelVersionMessage, LORRIRIA.Properties.Resources.UnsupportedExcelVersionTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }

      // The limits start below zero so that some rows and columns are held back. For version 11
      // this gives 65536 − 7 = 65529 rows and 256 − 2 = 254 columns; for any other version it
      // gives 1048576 − 7 = 1048569 rows and 16384 − 2 = 16382 columns.
      var maxRows = -7;
      var maxColumns = -2;
      if (excelVersion == 11)
      {
        maxRows += Convert.ToInt32(Math.Pow(2, 16));
        maxColumns += Convert.ToInt32(Math.Pow(2, 8));
      }
      else
      {
        maxRows += Convert.ToInt32(Math.Pow(2, 20));
        maxColumns += Convert.ToInt32(Math.Pow(2, 14));
      }

      bool exportAllowed = true;
      bool displayChart = false;
      // Statistics reports skip both the column check and the chart prompt, and export with no
      // chart.
      if (report.Type != ReportType.Statistics)
      {
        // Each child becomes a column, so a report with more children than maxColumns is stopped
        // before any work starts.
        if (report.Children.Count > maxColumns)
        {
          MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.UnableToExportToExcelTooManyColumns, maxColumns), LORRIRIA.Properties.Resources.ExcelColumnLimitExceededTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
          return;
        }

        // Yes exports with a chart, No exports without one, and Cancel stops the export.
        MessageBoxResult result = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmDisplayChartMessage, string.Empty, MessageBoxButton.YesNoCancel);
        exportAllowed = result != MessageBoxResult.Cancel;
        displayChart = result == MessageBoxResult.Yes;
      }

      if (exportAllowed)
      {
        CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
        ProgressDialog prog = new ProgressDialog(LORRIRIA.Properties.Resources.ExportingEllipsis, false);
        prog.Owner = Application.Current.MainWindow;
        prog.SupportsCancellation = false;
        prog.CancelText = LORRIRIA.Properties.Resources.Cancel;
        prog.IsIndeterminate = true;
        // The lambda runs on the dialog's worker thread while the dialog is shown. Any failure is
        // read from prog.Error once this call returns.
        prog.RunWorkerThreadShowDialog((snd, args) =>
        {
          ExcelUtilities excel = new ExcelUtilities {
            SaveToPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            TempPath = Helpers.CreateTempDirectory(),
            ColumnWidth = 19,
            RowHeight = 16
          };

          // Graph reports get columns of width 57 instead of the default 19.
          if (report.Type == ReportType.Graph)
          {
            excel.ColumnWidth = 57;
          }

          string startColumn = "B";
          // Passes the crop and chart choices along; a null result means there is no image to
          // place.
          var graphImage = excel.SaveGraphControl(crop, displayChart, report);

          // A blank or whitespace-only title falls back to the default workbook name.
          if (String.IsNullOrWhiteSpace(report.Title))
          {
            excel.FileName = "ExcelReport.xlsx";
          }
          else
          {
            excel.FileName = report.Title;
          }

          if (report.Type != ReportType.Statistics)
          {
            if (graphImage != null)
            {
              // Places the image in column B, starting at a height of 325.
              int imageStartHeight = 325;
              excel.AddImage(startColumn, imageStartHeight, graphImage);
            }
          }

          excel.SaveWorkbook();
        });

        if (prog.Error != null)
        {
          MessageBox.Show(string.Format(LORRIRIA.Properties.Resources.UnableToExportToExcelFormat, prog.Error.Message), LORRIRIA.Properties.Resources.UnableToExport);
        }
        else
        {
          Secure.WriteToAuditTrail(string.Format(AuditTrailRes.CopiedDataToExcelFormat, report.Title)); // as the program's other Excel export writes it
        }
      }
    }

    /// <summary>
    /// Marks the ribbon button that raised the event as checked.
    /// </summary>
    private void Button_Click(object sender, ExecuteRoutedEventArgs e)
    {
      (sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).IsChecked = true;
    }

    private void ReportDevicePropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // The GroupBy count must be exactly 1, so every selected view must point to the same
      // dataset. An empty selection gives a count of 0 and turns the command off.
      e.CanExecute = CurrentReport != null
        && CurrentReport.Children != null
        && CurrentReport.Children.SelectedItems != null
        && CurrentReport.Children.SelectedItems.All(a => a is DatasetViewState)
        && CurrentReport.Children.SelectedItems.GroupBy(a => (a as DatasetViewState).Dataset).Count() == 1
        && !Secure.IsTrialExpired;
    }

    private void ReportDevicePropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DataViewChildrenCollection children = CurrentReport.Children;
      if (children.Count < 1)
      {
        return;
      }

      // Only the primary SelectedItem is used, so the dialog is given that single view's device.
      if (!(children.SelectedItem is DatasetViewState))
      {
        return;
      }

      Device device = (children.SelectedItem as DatasetViewState).Dataset.Device;

      var propertiesForm = new DevicePropertiesDialog(new Device[] { device }) { Owner = Application.Current.MainWindow };
      propertiesForm.ShowDialog();
    }

    private void AddPointAnnotationCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Needs exactly one selected view whose selected point index is valid and has no annotation
      // yet, on a graph that is neither locked nor read-only.
      e.CanExecute = IsCurrentReportOfType(ReportType.Graph)
        && !CurrentReport.IsLocked
        && !CurrentReport.IsReadOnly
        && CurrentReport.Children != null
        && CurrentReport.Children.SelectedItems != null
        && CurrentReport.Children.SelectedItems.Length == 1
        && CurrentReport.Children.SelectedItem.SelectedIndex > -1
        && !CurrentReport.Children.SelectedItem.Annotations.ContainsKey(CurrentReport.Children.SelectedItem.SelectedIndex)
        && !Secure.IsTrialExpired;
    }

    private void AddPointAnnotationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DataViewChildrenCollection children = CurrentReport.Children;
      if (children.Count < 1)
      {
        return;
      }

      // The key is checked again here so the same point index never gets a second annotation.
      if (!children.SelectedItem.Annotations.ContainsKey(children.SelectedItem.SelectedIndex))
      {
        children.SelectedItem.Annotations.Add(children.SelectedItem.SelectedIndex, new VSAnnotation(children.SelectedItem.SelectedIndex));
      }
    }

    private void AddGraphAnnotationCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = IsCurrentReportOfType(ReportType.Graph)
        && !CurrentReport.IsLocked
        && !CurrentReport.IsReadOnly
        && !Secure.IsTrialExpired;
    }

    private void AddGraphAnnotationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      MTGraph graph = CurrentReport as MTGraph;
      GraphAnnotation annotation = new GraphAnnotation();
      HorizontalAxis axis = graph.Chart.MainHorizontalAxis as HorizontalAxis;

      // The visible X bounds are axis doubles; they are converted to ticks to build DateTime
      // values.
      var xMin = new DateTime((long)axis.ConvertFromDouble(graph.Chart.Visible.XMin));
      var xMax = new DateTime((long)axis.ConvertFromDouble(graph.Chart.Visible.XMax));
      // Finds the midpoint of the visible time range. For a view from 10:00 to 12:00, half of the
      // two-hour span is added to xMin, which gives 11:00.
      var xMid = xMin.AddTicks((xMax - xMin).Ticks / 2);

      // The midpoint is converted back into an axis value, with a Y of .5, to set the new
      // annotation's position.
      annotation.Position = new Point(axis.ConvertToDouble(xMid.Ticks), .5);
      graph.Annotations.Add(annotation);
    }
    private void RemoveChannelCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      bool canExecute = CurrentReport != null
        && CurrentReport.Children != null
        && !CurrentReport.IsLocked
        && !CurrentReport.IsReadOnly
        && !Secure.IsTrialExpired;

      if (canExecute)
      {
        // Turns the command on only if at least one dataset view would be left unselected, so the
        // report keeps a channel.
        int dsViewCount = CurrentReport.Children.OfType<DatasetViewState>().Count();
        int selectedDsViewCount = CurrentReport.Children.SelectedItems.OfType<DatasetViewState>().Count();
        canExecute &= CurrentReport.Children.SelectedItems.Length != 0 && selectedDsViewCount < dsViewCount;
      }

      e.CanExecute = canExecute;
    }

    private void RemoveChannelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DataViewChildrenCollection children = CurrentReport.Children;
      if (children.Count < 1)
      {
        return;
      }

      // Repeats the keep-one-channel rule in terms of all children, and explains it to the user
      // instead of doing nothing.
      if (children.Count == 1 || children.SelectedItems.Length == children.Count)
      {
        MessageBox.Show(LORRIRIA.Properties.Resources.ReportMustContainAtLeastOneChannel, LORRIRIA.Properties.Resources.CannotRemoveChannel);
        return;
      }

      // The selection is copied to an array first, so the audit loop below still has the removed
      // items after the removal changes the selection.
      ViewStateBase[] childrenToRemove = children.SelectedItems.ToArray();
      children.RemoveMany(childrenToRemove);

      // Writes one audit entry for each removed channel, naming the channel and the report.
      foreach (ViewStateBase item in childrenToRemove)
      {
        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedChannelFromReportFormat, item.Title, CurrentReport.Title));
      }
    }

    /// <summary>
    /// Returns true if the current report's type matches any of the given types. It returns false
    /// when there is no report or no types are given.
    /// </summary>
    private bool IsCurrentReportOfType(params ReportType[] types)
    {
      if (CurrentReport == null)
      {
        return false;
      }

      foreach (ReportType type in types)
      {
        if (CurrentReport.Type == type)
        {
          return true;
        }
      }

      return false;
    }

    private void SetCanExecuteZoom(CanExecuteRoutedEventArgs e, eMouseFunction zoomFunc)
    {
      // Other parameter types leave e unchanged, which keeps the command off.
      ICheckableCommandParameter cmdParam = e.Parameter as ICheckableCommandParameter;
      if (cmdParam == null)
      {
        return;
      }

      cmdParam.Handled = true;
      // When the report is not an unlocked graph, CanExecute stays at its default of false and the
      // button is shown unchecked.
      if (IsCurrentReportOfType(ReportType.Graph) && !CurrentReport.IsLocked)
      {
        e.CanExecute = !Secure.IsTrialExpired;
        // The button shows as checked only while the graph's mouse function equals the mode this
        // command selects.
        cmdParam.IsChecked = (CurrentReport as MTGraph).MouseFunction == zoomFunc;
      }
      else
      {
        cmdParam.IsChecked = false;
      }
    }

    private void CursorSelectCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // eMouseFunction.None is the plain cursor mode, with no zoom.
      SetCanExecuteZoom(e, eMouseFunction.None);
    }

    private void CursorSelectCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      (CurrentReport as MTGraph).MouseFunction = eMouseFunction.None;
    }
  }
}
