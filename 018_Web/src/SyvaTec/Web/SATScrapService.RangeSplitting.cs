/*
 * Scrapes emitted-document tables through a Playwright page by splitting a date range into smaller
 * search windows. RobotScrappingRangeDates queries one calendar day at a time and, when a day
 * reports the "500 registros" overflow error, retries that day hour by hour through
 * ProcessHourlyScrapEmited. ProcessMonthlyScrapEmited handles longer ranges month by month and
 * hands short ranges and overflowing months to ProcessWeekScrapEmited. Every window follows the
 * same order: FilterEmited sets the filter on the shared page, then ScrapSearchTable reads the
 * results. Each method returns the collected documents together with a success flag.
 */
using Microsoft.Playwright;
using System.Text.Json;
using SyvaTec.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using IxreNex.Schemas;
using System.Linq;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web;
public partial class SATScrapService
{
    /// <summary>
    /// Returns the documents found day by day, plus a flag that is set by successful day reads and
    /// by the hourly fallback's result.
    /// </summary>
    public async Task<(List<DownloadReqDocument>, bool)> RobotScrappingRangeDates(IPage page, SatPlaywrightConf _playwrightConfig, DateTime StartDate, DateTime EndDate, IxreNex.Schemas.DownloadOrchestrator.DownloadRequest request, IxreNex.Schemas.DownloadOrchestrator.DownloadReqPackage package, bool linkOnly)
    {
        // currentDate keeps StartDate's time of day, so with a start on the 1st and an end on the
        // 3rd at the same time the loop runs three days; an EndDate whose time is earlier than
        // StartDate's ends the loop before its last day.
        DateTime currentDate = StartDate;
        var tableRespond = new TableResponse();
        var allResponses = new List<DownloadReqDocument>();
        //search if is only to download revoked elements
        bool soloelementosCancelados = request.SoloElementosCancelados ?? false;

        //check if any date is make possible an automatic success
        bool automaticSuccess = false;

        while (currentDate <= EndDate)
        {
            //Define start and end time based on the online SAT service
            var StartingTime = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 0, 0, 0);
            var endingTime = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 23, 59, 59);

            //Always return to restore the filter
            await FilterEmited(page, _playwrightConfig, StartingTime, endingTime, soloelementosCancelados);

            tableRespond = await ScrapSearchTable(page, request, package, linkOnly);

            if (tableRespond.IsOk)
            {
                // The query window is a whole day, so results are clipped back to the requested
                // StartDate to EndDate range.
                allResponses.AddRange(tableRespond.Metadata.Where(x => x.EmitedDate.Date >= StartDate && x.EmitedDate.Date <= EndDate).ToList());
                automaticSuccess = true;
            }
            else if (tableRespond.Error == "500 registros")
            {
                //donwload and split the hours
                (List<DownloadReqDocument>, bool) auxreturn = await ProcessHourlyScrapEmited(page, _playwrightConfig, StartingTime, StartDate, EndDate, request, package, linkOnly);
                allResponses.AddRange(auxreturn.Item1);
                // The hourly flag replaces the current value rather than being combined with it.
                automaticSuccess = auxreturn.Item2;
            }
            // A day whose result is neither OK nor the overflow error adds nothing and leaves the
            // flag unchanged.
            currentDate = currentDate.AddDays(1);  // Move to the next date
        }
        return (allResponses, automaticSuccess);
    }

    public async Task<(List<DownloadReqDocument>, bool)> ProcessHourlyScrapEmited(IPage page, SatPlaywrightConf _playwrightConfig, DateTime datetofind, DateTime StartDate, DateTime EndDate, IxreNex.Schemas.DownloadOrchestrator.DownloadRequest request,
        IxreNex.Schemas.DownloadOrchestrator.DownloadReqPackage package, bool linkOnly)
    {
        bool automaticSuccess = false;
        var tableRespond = new TableResponse();
        var allResponses = new List<DownloadReqDocument>();
        //search if is only to download revoked elements
        bool soloelementosCancelados = request.SoloElementosCancelados ?? false;

        // Splits the day into 24 windows running from hour:00:00 to hour:59:59.
        for (int hour = 0; hour < 24; hour++)
        {
            var currentstart = new DateTime(datetofind.Year, datetofind.Month, datetofind.Day, hour, 0, 0);
            var currentend = new DateTime(datetofind.Year, datetofind.Month, datetofind.Day, hour, 59, 59);

            await FilterEmited(page, _playwrightConfig, currentstart, currentend, soloelementosCancelados);

            tableRespond = await ScrapSearchTable(page, request, package, linkOnly);


            // Hours that fail, including hours that overflow again, are not split further and
            // contribute nothing.
            if (tableRespond.IsOk)
            {
                allResponses.AddRange(tableRespond.Metadata.Where(x => x.EmitedDate.Date >= StartDate && x.EmitedDate.Date <= EndDate).ToList());
                automaticSuccess = true;
            }

        }
        return (allResponses, automaticSuccess);
    }
    public async Task<(List<DownloadReqDocument>, bool)> ProcessMonthlyScrapEmited(IPage page, SatPlaywrightConf _playwrightConfig, DateTime StartDate, DateTime EndDate, IxreNex.Schemas.DownloadOrchestrator.DownloadRequest request,
        IxreNex.Schemas.DownloadOrchestrator.DownloadReqPackage package, bool linkOnly)
    {
        bool automaticSuccess = false;
        var tableRespond = new TableResponse();
        var allResponses = new List<DownloadReqDocument>();
        //search if is only to download revoked elements
        bool soloelementosCancelados = request.SoloElementosCancelados ?? false;

        // .Days counts only whole days, so a range of 31 days plus a few hours still goes to the
        // weekly path.
        int daysDifference = (EndDate - StartDate).Days;
        if (daysDifference <= 31)
        {
            (List<DownloadReqDocument>, bool) returnweekly = await ProcessWeekScrapEmited(page, _playwrightConfig, StartDate, EndDate, request, package, linkOnly);
            allResponses.AddRange(returnweekly.Item1);
            automaticSuccess = returnweekly.Item2;
        }
        else
        {
            // Counts the month boundaries crossed; a range from the 15th of one month to the 10th
            // two months later gives 2, so the loop below runs three times.
            int months = (EndDate.Year - StartDate.Year) * 12 + EndDate.Month - StartDate.Month;
            DateTime start = StartDate;

            for (int month = 0; month <= months; month++)
            {
                // The first month starts at StartDate and the others start on day 1 at midnight.
                DateTime monthStart = start.Year == StartDate.Year && start.Month == StartDate.Month ? StartDate : new DateTime(start.Year, start.Month, 1, 0, 0, 0);
                // The last month ends at EndDate and the others end on their final day at
                // 23:59:59, so the first and last windows are partial.
                DateTime monthEnd = start.Year == EndDate.Year && start.Month == EndDate.Month ? EndDate : new DateTime(start.Year, start.Month, DateTime.DaysInMonth(start.Year, start.Month), 23, 59, 59);

                await FilterEmited(page, _playwrightConfig, monthStart, monthEnd, soloelementosCancelados);

                tableRespond = await ScrapSearchTable(page, request, package, linkOnly);

                if (tableRespond.IsOk)
                {
                    allResponses.AddRange(tableRespond.Metadata.Where(x => x.EmitedDate.Date >= StartDate && x.EmitedDate.Date <= EndDate).ToList());
                    automaticSuccess = true;
                }
                else if (tableRespond.Error == "500 registros")
                {
                    //Search weekly
                    (List<DownloadReqDocument>, bool) failurereturn = await ProcessWeekScrapEmited(page, _playwrightConfig, monthStart, monthEnd, request, package, linkOnly);
                    allResponses.AddRange(failurereturn.Item1);
                    // As in the daily method, the weekly flag overwrites any earlier month's
                    // result.
                    automaticSuccess = failurereturn.Item2;
                }
                // Only the year and month of start are read, so AddMonths clamping the day (31st
                // to 30th, for example) does not shift the windows.
                start = start.AddMonths(1);
            }
        }
        return (allResponses, automaticSuccess);
    }
}
