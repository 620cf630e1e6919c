// Stand-in for Volo.Abp.Ddd.Application(.Contracts), .ObjectMapping and .AutoMapper (not served
// here): application services reach an AutoMapper-backed object mapper through the lazy provider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService : IRemoteService { }

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        /// <summary>Picks the IObjectMapper&lt;ObjectMapperContext&gt; that ObjectMapper uses.</summary>
        protected Type ObjectMapperContext { get; set; }

        /// <summary>
        /// ObjectMapperContext must be set. If it is null, MakeGenericType throws, whereas ABP's
        /// ApplicationService falls back to the plain IObjectMapper.
        /// </summary>
        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetService<IObjectMapper>(provider =>
            provider.GetRequiredService(typeof(IObjectMapper<>).MakeGenericType(ObjectMapperContext)));
    }
}

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }

    public interface IObjectMapper<TContext> : IObjectMapper { }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = new();

        /// <summary>Adds the AutoMapper profiles of the module's assembly.</summary>
        public void AddMaps<TModule>(bool validate = false) => Maps.Add((typeof(TModule).Assembly, validate));
    }

    public class AutoMapperObjectMapper<TContext>(IOptions<AbpAutoMapperOptions> options) : IObjectMapper<TContext>
    {
        private readonly Lazy<IMapper> _mapper = new(() =>
        {
            var configuration = new MapperConfiguration(cfg => cfg.AddMaps(options.Value.Maps.Select(m => m.Assembly)));
            if (options.Value.Maps.Any(m => m.Validate))
            {
                configuration.AssertConfigurationIsValid();
            }
            return configuration.CreateMapper();
        });

        public TDestination Map<TSource, TDestination>(TSource source) => _mapper.Value.Map<TSource, TDestination>(source);
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
            => services.AddSingleton<IObjectMapper<TContext>, AutoMapperObjectMapper<TContext>>();
    }
}
