/*
 * Contract for the store-then-publish operations. Each takes a whole template DTO, saves it, sends
 * the matching create or update event, and marks the template published.
 */
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendarPlaceholderPublisher
{
    public interface IHolidayCalendarPlaceholderPublisherAppService
    {
        Task CreateHolidayCalendarPlaceholderAndPublish(HolidayCalendarPlaceholderDto input);

        Task UpdateHolidayCalendarPlaceholderAndPublish(HolidayCalendarPlaceholderDto input);
    }
}
