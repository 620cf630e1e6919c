// Stand-in for Volo.Abp.MongoDB (not served here): a context on the connection string that its
// [ConnectionStringName] names, built once before first use, and the repository base class.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MongoDB;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.MongoDB
{
    public interface IAbpMongoDbContext
    {
        IMongoCollection<T> Collection<T>();
    }

    public interface IMongoModelBuilder { }

    public abstract class AbpMongoDbContext : IAbpMongoDbContext
    {
        private class MongoModelBuilder : IMongoModelBuilder { }

        public IMongoDatabase Database { get; private set; }

        public IMongoCollection<T> Collection<T>() => Database.GetCollection<T>(typeof(T).Name);

        /// <summary>
        /// The builder passed in is empty, so anything a context configures on it has no effect,
        /// unlike ABP, where it sets collection names and mappings.
        /// </summary>
        protected virtual void CreateModel(IMongoModelBuilder modelBuilder) { }

        internal void Initialize(IConfiguration configuration)
        {
            // There is no fallback: a missing attribute or connection string throws here, whereas
            // ABP falls back to the Default connection string.
            var name = GetType().GetCustomAttribute<ConnectionStringNameAttribute>().Name;
            var url = new MongoUrl(configuration.GetConnectionString(name));
            CreateModel(new MongoModelBuilder());
            Database = new MongoClient(url).GetDatabase(url.DatabaseName);
        }
    }

    public interface IMongoDbContextProvider<TMongoDbContext> where TMongoDbContext : IAbpMongoDbContext
    {
        Task<TMongoDbContext> GetDbContextAsync(CancellationToken cancellationToken = default);
    }

    public class MongoDbContextProvider<TMongoDbContext>(TMongoDbContext context, IConfiguration configuration)
        : IMongoDbContextProvider<TMongoDbContext> where TMongoDbContext : AbpMongoDbContext
    {
        public Task<TMongoDbContext> GetDbContextAsync(CancellationToken cancellationToken = default)
        {
            // Each application shares one context, with no unit of work or session, unlike ABP,
            // which resolves the context per unit of work.
            lock (context)
            {
                if (context.Database == null)
                {
                    context.Initialize(configuration);
                }
            }
            return Task.FromResult(context);
        }
    }

    public class AbpMongoDbContextRegistrationOptions
    {
        public bool RegisterDefaultRepositories { get; private set; }

        public void AddDefaultRepositories(bool includeAllEntities = false) => RegisterDefaultRepositories = true;
    }
}

namespace Volo.Abp.Domain.Repositories.MongoDB
{
    /// <summary>
    /// Gives only collection access. It has no insert, query or delete methods and adds no tenant
    /// or soft-delete filter, unlike ABP's MongoDbRepository.
    /// </summary>
    public class MongoDbRepository<TMongoDbContext, TEntity, TKey>(IMongoDbContextProvider<TMongoDbContext> dbContextProvider)
        : IRepository<TEntity, TKey>, ITransientDependency
        where TMongoDbContext : IAbpMongoDbContext
        where TEntity : class
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();

        protected virtual async Task<IMongoCollection<TEntity>> GetCollectionAsync(CancellationToken cancellationToken = default)
            => (await dbContextProvider.GetDbContextAsync(cancellationToken)).Collection<TEntity>();
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpMongoDbServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the context, its provider and, when asked, a default repository for each
        /// entity collection that the context exposes.
        /// </summary>
        public static IServiceCollection AddMongoDbContext<TMongoDbContext>(this IServiceCollection services,
            Action<AbpMongoDbContextRegistrationOptions> optionsBuilder = null) where TMongoDbContext : AbpMongoDbContext
        {
            var options = new AbpMongoDbContextRegistrationOptions();
            optionsBuilder?.Invoke(options);
            services.AddSingleton<TMongoDbContext>();
            services.AddSingleton<IMongoDbContextProvider<TMongoDbContext>, MongoDbContextProvider<TMongoDbContext>>();
            foreach (var property in options.RegisterDefaultRepositories ? typeof(TMongoDbContext).GetProperties() : [])
            {
                if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(IMongoCollection<>))
                {
                    var entity = property.PropertyType.GenericTypeArguments[0];
                    var key = entity.GetProperty("Id").PropertyType;
                    services.AddTransient(typeof(IRepository<,>).MakeGenericType(entity, key),
                        typeof(Volo.Abp.Domain.Repositories.MongoDB.MongoDbRepository<,,>).MakeGenericType(typeof(TMongoDbContext), entity, key));
                }
            }
            return services;
        }
    }
}
