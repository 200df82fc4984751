/*
 * Codes for audit log events, all set explicitly, so each name keeps its number if members are
 * reordered. The leading digits give the subject, such as 1 for login, 7 for tour or 10 for
 * downloads, and the last two digits give the event within it.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum AuditLogType
  {
    LoginSucceeded = 101,
    LoginFailed = 102,
    LogoutSucceeded = 103,
    LogoutFailed = 104,
    ControlTowerAdded = 201,
    ControlTowerModified = 202,
    ControlTowerDeleted = 203,
    UserAdded = 301,
    UserModified = 302,
    UserDeleted = 303,
    OrganizationAdded = 401,
    OrganizationModified = 402,
    SettingsModified = 501,
    VehicleAdded = 601,
    VehicleModified = 602,
    VehicleDeleted = 603,
    /// <summary>
    /// Most tour events come in groups: a success, a failure, and sometimes a from-other-user case.
    /// </summary>
    TourAccepted = 701,
    TourNotAccepted = 702,
    TourAcceptedFromOtherUser = 703,
    TourFinished = 704,
    TourNotFinished = 705,
    TourFinishedFromOtherUser = 706,
    TourUpdated = 707,
    TourNotUpdated = 708,
    TourUpdatedFromOtherUser = 709,
    TourReopened = 710,
    TourNotReopened = 711,
    TourNotReopenedFromOtherUser = 712,
    TourReleased = 713,
    TourNotReleased = 714,
    TourNotReleasedFromOtherUser = 715,
    TourCancelled = 716,
    TourNotCancelled = 717,
    ActivityArrivalConfirmed = 801,
    ActivityArrivalNotConfirmed = 802,
    ActivityDepartureConfirmed = 803,
    ActivityDepartureNotConfirmed = 804,
    CargoAdded = 901,
    CargoNotAdded = 902,
    DailyTourReportDownloaded = 1001,
    TourExportExcelDownloaded = 1002,
    ImportedTaskDeleted = 1101,
    ClustersReleased = 1102,
  }
}
