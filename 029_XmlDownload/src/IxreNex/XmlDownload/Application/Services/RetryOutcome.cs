/*
 * Lists the five outcomes that retry logic can report for an attempt.
 */
using IxreNex.Models.ADD.Client;

namespace IxreNex.XmlDownload.Application.Services;

public enum RetryOutcome { Success, Terminal, Subdivision, GracefulWithdrawal, Exhausted }
