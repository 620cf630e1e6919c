/*
 * Aggregate root for a tenant-scoped holiday calendar: a title keyed by string, optional-holiday
 * settings, the yearly holidays and a published flag. It inherits ABP's full auditing fields,
 * including soft deletion, and IMultiTenant lets ABP's tenant filter use TenantId.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using ZENVELIX.Common.Domain.Shared.Objects.Company;
using ZENVELIX.Common.Objects.Shared;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;

public class HolidayCalendarPlaceholderEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Dictionary<string, NameProperty> Title { get; set; }
    /// <summary>
    /// Only the constructor or a subclass can set this, while the other properties have public
    /// setters.
    /// </summary>
    public bool AllowOptionalHoliday { get; protected set; }
    public int TotalOptionalHolidaysAllowed { get; set; }
    public ICollection<YearlyHoliday> YearlyHolidays { get; set; }
    public bool IsPublished { get; set; }

    /// <summary>
    /// Values are stored as passed with no checks, and the collections are kept by reference rather
    /// than copied.
    /// </summary>
    public HolidayCalendarPlaceholderEntity(Guid? tenantId, Guid id, Dictionary<string, NameProperty> title, bool allowOptionalHoliday,
        int totalOptionalHolidaysAllowed, ICollection<YearlyHoliday> yearlyHolidays, bool isPublished)
        : base(id)
    {
        TenantId = tenantId;
        Title = title;
        AllowOptionalHoliday = allowOptionalHoliday;
        TotalOptionalHolidaysAllowed = totalOptionalHolidaysAllowed;
        YearlyHolidays = yearlyHolidays;
        IsPublished = isPublished;
    }
}
