/*
 * MongoDB context bound to the ZWPLMongoDb connection string. It exposes the calendars as the
 * collection the repository reads and writes.
 */
using MongoDB.Driver;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;
using Volo.Abp.Data;
using Volo.Abp.MongoDB;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.DbContext;

[ConnectionStringName("ZWPLMongoDb")]
public class ZWMongoDbContext : AbpMongoDbContext, IZWMongoDbContext
{
    /* Add mongo collections here. Example:
     * public IMongoCollection<Order> Orders => Collection<Order>();
     */
    public IMongoCollection<HolidayCalendarPlaceholderEntity> HolidayCalendarPlaceholder => Collection<HolidayCalendarPlaceholderEntity>();

    protected override void CreateModel(IMongoModelBuilder modelBuilder)
    {
        base.CreateModel(modelBuilder);
        // Runs the extension in ZWMongoDbContextExtensions, which registers a convention that
        // skips null members when serializing.
        modelBuilder.Configure();
    }
}
