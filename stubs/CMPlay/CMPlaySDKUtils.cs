// Stand-in for the CMPlay SDK (global class CMPlaySDKUtils): records the reports.
using System.Collections.Generic;

public class CMPlaySDKUtils
{
    public class Report
    {
        public string LogName;
        public string Param;
    }

    private static CMPlaySDKUtils instance;

    public static CMPlaySDKUtils Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CMPlaySDKUtils();
            }
            return instance;
        }
    }

    /// <summary>Every ReportData call, in order.</summary>
    public readonly List<Report> Reports = new List<Report>();

    public void ReportData(string logName, string param)
    {
        Reports.Add(new Report { LogName = logName, Param = param });
    }

    public void PullCloudConfigData(string locale)
    {
    }
}
