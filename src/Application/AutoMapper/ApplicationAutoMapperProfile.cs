/*
 * Registers the single AutoMapper map between HolidayCalendarPlaceholderEntity and
 * HolidayCalendarPlaceholderDto. ReverseMap adds the DTO-to-entity direction that UpdateAsync
 * needs.
 */
using AutoMapper;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AutoMapper
{
    internal class ApplicationAutoMapperProfile : Profile
    {
        public ApplicationAutoMapperProfile()
        {
            CreateMap<HolidayCalendarPlaceholderEntity, HolidayCalendarPlaceholderDto>().ReverseMap();
        }
    }
}
