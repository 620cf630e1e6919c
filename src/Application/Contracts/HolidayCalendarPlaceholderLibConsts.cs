/*
 * Name constants for the library's remote service and module. Both hold the same string.
 */
namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts
{
    public class HolidayCalendarPlaceholderLibConsts
    {
        public const string RemoteServiceName = "HolidayCalendarPlaceholderLib";

        public const string ModuleName = "HolidayCalendarPlaceholderLib";
    }
}
