/*
 * Contract for storing, querying and flagging holiday calendar templates. Both the publisher
 * service and the create consumer use it, so broker-side and sender-side creation go through the
 * same logic.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;


namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars
{
    public interface IHolidayCalendarPlaceholderAppService : IApplicationService
    {
        Task<HolidayCalendarPlaceholderDto> CreateAsync(HolidayCalendarPlaceholderDto entity);

        Task<HolidayCalendarPlaceholderDto> UpdateAsync(HolidayCalendarPlaceholderDto entity);

        Task<List<HolidayCalendarPlaceholderDto>> GetUnpublishedCalendarAsync();

        Task<bool> UpdateCalendarAsPublishedAsync(Guid calendarId);

        Task PublisHolidayCalendarPlaceholder();
    }
}
