/*
 * Maps between HolidayCalendarPlaceholderDto and HolidayCalendarPlaceholderEntity and hands each
 * call to HolidayCalendarPlaceholderManager, which does the storing and querying. Create passes
 * the DTO's fields one by one, so its Id is not given to the manager. Update maps the whole DTO,
 * Id included, to an entity. Entities that come back from the manager are mapped to DTOs with the
 * library's AutoMapper profile.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService.HolidayCalendars
{
    public class HolidayCalendarPlaceholderAppService : BaseHolidayCalendarPlaceholderAppService, IHolidayCalendarPlaceholderAppService
    {
        private HolidayCalendarPlaceholderManager _manager;

        public HolidayCalendarPlaceholderAppService(HolidayCalendarPlaceholderManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// A null entity throws NullReferenceException as soon as its fields are read. IsPublished
        /// is taken from the input, so a caller can store a template that is already flagged.
        /// </summary>
        public async Task<HolidayCalendarPlaceholderDto> CreateAsync(HolidayCalendarPlaceholderDto entity)
        {
            var holidayCalendar = await _manager.CreateAsync(entity.TenantId, entity.Title, entity.AllowOptionalHoliday,
                entity.TotalOptionalHolidaysAllowed, entity.YearlyHolidays, entity.IsPublished);

            return ObjectMapper.Map<HolidayCalendarPlaceholderEntity, HolidayCalendarPlaceholderDto>(holidayCalendar);
        }

        /// <summary>
        /// Replaces the stored template that has the DTO's Id and returns it as a DTO.
        /// </summary>
        public async Task<HolidayCalendarPlaceholderDto> UpdateAsync(HolidayCalendarPlaceholderDto entity)
        {
            // This relies on the DTO-to-entity direction that ReverseMap adds in
            // ApplicationAutoMapperProfile.
            var holidayCalendar = await _manager.UpdateAsync(ObjectMapper.Map<HolidayCalendarPlaceholderDto, HolidayCalendarPlaceholderEntity>(entity));

            return ObjectMapper.Map<HolidayCalendarPlaceholderEntity, HolidayCalendarPlaceholderDto>(holidayCalendar);
        }

        public async Task<List<HolidayCalendarPlaceholderDto>> GetUnpublishedCalendarAsync()
        {

            var unpublishedCalendars = await _manager.GetUnpublishedCalendarAsync();
            // Each entity in the list is mapped in turn, so an empty result gives an empty list.
            return ObjectMapper.Map<List<HolidayCalendarPlaceholderEntity>, List<HolidayCalendarPlaceholderDto>>(unpublishedCalendars);
        }

        public async Task<bool> UpdateCalendarAsPublishedAsync(Guid calendarId)
        {
            return await _manager.UpdateCalendarAsPublishedAsync(calendarId);
        }
        /// <summary>
        /// Sets the published flag on each template the manager reports as unpublished, awaiting
        /// one call per template. It sends nothing to the message broker, and an empty list does
        /// nothing.
        /// </summary>
        public async Task PublisHolidayCalendarPlaceholder()
        {
            var unpublishedCalendars = await _manager.GetUnpublishedCalendarAsync();
            foreach (var unpublishedCalendar in unpublishedCalendars)
            {
                await _manager.UpdateCalendarAsPublishedAsync(unpublishedCalendar.Id);

            }
        }

    }
}
