/*
 * Sets up localization for the library. It embeds this assembly's files in ABP's virtual file
 * system and registers HolidayCalendarPlaceholderLibResource with English as its default culture.
 * It also maps exception codes to that resource.
 */
using Volo.Abp.Localization;
using Volo.Abp.Reflection;
using Volo.Abp.Validation;
using Volo.Abp.Validation.Localization;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.Shared.Localization;
using Volo.Abp.VirtualFileSystem;
using Volo.Abp.Modularity;
using Volo.Abp.Localization.ExceptionHandling;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.Shared;

[DependsOn(
    typeof(AbpValidationModule)
)]
public class HolidayCalendarPlaceholderLibDomainSharedModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpVirtualFileSystemOptions>(options =>
        {
            options.FileSets.AddEmbedded<HolidayCalendarPlaceholderLibDomainSharedModule>();
        });

        Configure<AbpLocalizationOptions>(options =>
        {
            // Adding AbpValidationResource as a base type lets lookups on this resource fall back
            // to ABP's validation messages.
            options.Resources
                .Add<HolidayCalendarPlaceholderLibResource>("en")
                .AddBaseTypes(
                    typeof(AbpValidationResource)
                );
        });

        Configure<AbpExceptionLocalizationOptions>(options =>
        {
            // Exception codes in the ZENVELIX namespace, written as ZENVELIX:SomeCode, take their
            // localized messages from this resource.
            options.MapCodeNamespace("ZENVELIX", typeof(HolidayCalendarPlaceholderLibResource));
        });
    }
}
