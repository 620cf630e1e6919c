/*
 * Declares the persistence contract for holiday calendar placeholder entities keyed by Guid. It
 * adds create, update, listing of unpublished calendars and marking one as published to ABP's
 * generic repository.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars
{
    public interface IHolidayCalendarPlaceholderRepository : IRepository<HolidayCalendarPlaceholderEntity, Guid>
    {
        Task<HolidayCalendarPlaceholderEntity> CreateAsync(HolidayCalendarPlaceholderEntity entity);
        Task<HolidayCalendarPlaceholderEntity> UpdateAsync(HolidayCalendarPlaceholderEntity entity);
        Task<List<HolidayCalendarPlaceholderEntity>> GetUnpublishedCalendarAsync();
        /// <summary>
        /// Takes the Id of a calendar, such as one returned by GetUnpublishedCalendarAsync, and
        /// reports the outcome as a bool.
        /// </summary>
        Task<bool> UpdateCalendarAsPublishedAsync(Guid calendarId);
    }
}
