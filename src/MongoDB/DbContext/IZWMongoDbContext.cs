/*
 * Declares a MongoDB context that exposes one typed collection of holiday calendar placeholder
 * entities.
 */
using MongoDB.Driver;
using Volo.Abp.Data;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.DbContext
{
    /// <summary>
    /// ABP resolves this context's connection string by this name.
    /// </summary>
    [ConnectionStringName("ZWPLMongoDb")]
    public interface IZWMongoDbContext : IAbpMongoDbContext
    {
        IMongoCollection<HolidayCalendarPlaceholderEntity> HolidayCalendarPlaceholder { get; }
    }
}
