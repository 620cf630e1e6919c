/*
 * Registers the application layer as an ABP module on top of the domain module and ABP's DDD
 * application and AutoMapper modules. It makes AutoMapper the object mapper and loads every
 * AutoMapper profile found in this assembly.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application;

[DependsOn(
    typeof(AbpAutoMapperModule),
    typeof(HolidayCalendarPlaceholderLibDomainModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpDddApplicationContractsModule)
    )]
public class HolidayCalendarPlaceholderLibApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<HolidayCalendarPlaceholderLibApplicationModule>();

        Configure<AbpAutoMapperOptions>(options =>
        {
            // validate: false skips AutoMapper's configuration check, so a profile with unmapped
            // destination members is accepted at startup instead of failing.
            options.AddMaps<HolidayCalendarPlaceholderLibApplicationModule>(validate: false);
        });
    }
}
