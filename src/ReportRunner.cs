/*
 * Gathers the data types of every requested report, fetches their results once through the
 * extension under a progress bar, then builds each report from that one shared result dictionary.
 * Afterwards it resets the results named in the reset list. CreateReports runs all of this through
 * the current thread's dispatcher at background priority, and Invoke blocks until the work has
 * finished.
 */
using System.Collections.Generic;
using System.Windows.Threading;

using Symenex.IQ.Extensions;
using Symenex.IQ.Build;

namespace Symenex.Reports
{
  public class ReportRunner
  {
    private delegate void DelegateCreateReportsAsynch(List<ReportData> reportDataList);

    private ExtensionWord _extensionWord = null;

    public ReportRunner(ExtensionWord extensionWord)
    {
      _extensionWord = extensionWord;
    }

    public void CreateReports(List<ReportData> reportDataList)
    {
      Dispatcher.CurrentDispatcher.Invoke(new DelegateCreateReportsAsynch(CreateReportsAsynch), DispatcherPriority.Background, new object[] {reportDataList});
    }

    private void CreateReportsAsynch(List<ReportData> reportDataList)
    {
      // Data types are concatenated without removing duplicates, so two reports asking for the
      // same type pass it twice to GetReportsData.
      List<string> dataTypes = new List<string>();
      foreach (ReportData reportData in reportDataList)
      {
        dataTypes.AddRange(reportData.DataTypes);
      }

      _extensionWord.ShowDefaultProgressBar();
      // The same list goes to GetReportsData and then to ResetResultData, so the reset happens
      // only after every report has been created.
      List<string> listResultsToReset = new List<string>();
      Dictionary<string, DataResultDated> report = _extensionWord.GetReportsData(dataTypes, listResultsToReset);

      _extensionWord.ProgressBarFinish();
      foreach (ReportData reportData in reportDataList)
      {
        Reports reports = new Reports(_extensionWord, report, reportData.DataTypes);
        reports.CreateReport(reportData.ReportType, reportData.ReportParameters, Dispatcher.CurrentDispatcher);
      }

      _extensionWord.ResetResultData(listResultsToReset);
    }

  }
}
