/*
 * Message sent to the broker after a template is created. Its only payload is the stored DTO.
 */
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging
{
    public class CreateHolidayCalendarPlaceholderEto
    {
        public HolidayCalendarPlaceholderDto HolidayCalendarPlaceholder { get; set; }
    }
}
