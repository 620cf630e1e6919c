/*
 * Local-bus event raised after a received create message has been stored. It carries the DTO as it
 * arrived.
 */
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging
{
    public class HolidayCalendarPlaceholderCreateSubscribedEvent
    {
        public HolidayCalendarPlaceholderDto HolidayCalendarPlaceholder { get; set; }
    }
}
