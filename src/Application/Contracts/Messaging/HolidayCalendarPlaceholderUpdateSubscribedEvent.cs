/*
 * Local-bus event raised for each received update message. It carries the DTO as it arrived.
 */
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging
{
    public class HolidayCalendarPlaceholderUpdateSubscribedEvent
    {
        public HolidayCalendarPlaceholderDto HolidayCalendarPlaceholder { get; set; }
    }
}
