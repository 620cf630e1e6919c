/*
 * Domain service through which calendars are created, replaced, listed while unpublished, and
 * marked published. Every method hands straight to IHolidayCalendarPlaceholderRepository.
 * CreateAsync is the only one with logic of its own: it builds the entity with a new id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;
using ZENVELIX.Common.Domain.Shared.Objects.Company;
using ZENVELIX.Common.Objects.Shared;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;

public class HolidayCalendarPlaceholderManager : DomainService
{
    private readonly IHolidayCalendarPlaceholderRepository _repository;

    public HolidayCalendarPlaceholderManager(IHolidayCalendarPlaceholderRepository repository)
    {
        _repository = repository;
    }

    public async Task<HolidayCalendarPlaceholderEntity> CreateAsync(Guid? tenantId, Dictionary<string, NameProperty> title, bool allowOptionalHoliday,
        int totalOptionalHolidaysAllowed, ICollection<YearlyHoliday> yearlyHolidays, bool isPublished)
    {
        // GuidGenerator comes from DomainService; the id is made here rather than by the database,
        // so the entity already has it before the insert.
        var entity = new HolidayCalendarPlaceholderEntity(tenantId, GuidGenerator.Create(), title, allowOptionalHoliday,
        totalOptionalHolidaysAllowed, yearlyHolidays,isPublished);

        return await _repository.CreateAsync(entity);
    }

    public async Task<HolidayCalendarPlaceholderEntity> UpdateAsync(HolidayCalendarPlaceholderEntity entity)
    {
        return await _repository.UpdateAsync(entity);
    }

    public async Task<List<HolidayCalendarPlaceholderEntity>> GetUnpublishedCalendarAsync()
    {
        return await _repository.GetUnpublishedCalendarAsync();
    }

    /// <summary>
    /// Returns false instead of throwing when nothing changed, for example an unknown id or a
    /// calendar already published; UpdateAsync throws in those cases.
    /// </summary>
    public async Task<bool> UpdateCalendarAsPublishedAsync(Guid calendarId)
    {
        return await _repository.UpdateCalendarAsPublishedAsync(calendarId);
    }
}
