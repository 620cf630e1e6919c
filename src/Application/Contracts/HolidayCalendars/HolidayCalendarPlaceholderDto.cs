/*
 * Transfer shape of a holiday calendar template. It is mapped to and from
 * HolidayCalendarPlaceholderEntity and is the whole payload of every broker message and local
 * event. The Id comes from EntityDto<Guid>.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;
using ZENVELIX.Common.Domain.Shared.Objects.Company;
using ZENVELIX.Common.Objects.Shared;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars
{
    public class HolidayCalendarPlaceholderDto : EntityDto<Guid>
    {
        public Guid? TenantId { get; set; }

        public Dictionary<string, NameProperty> Title { get; set; }

        public bool AllowOptionalHoliday { get; set; }

        public int TotalOptionalHolidaysAllowed { get; set; }

        public ICollection<YearlyHoliday> YearlyHolidays { get; set; }

        public bool IsPublished { get; set; }
    }
}
