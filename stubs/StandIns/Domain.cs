// Stand-in for Volo.Abp.Ddd.Domain, .Guids, .MultiTenancy and .Data (not served here): the base
// classes and services that src/ calls.
using System;
using System.Threading;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;

namespace Volo.Abp.Domain.Entities.Auditing
{
    /// <summary>
    /// Holds only Id. The audit and soft-delete properties of ABP's FullAuditedAggregateRoot are
    /// absent, so none of them get stored.
    /// </summary>
    public abstract class FullAuditedAggregateRoot<TKey>
    {
        public virtual TKey Id { get; protected set; }

        protected FullAuditedAggregateRoot(TKey id)
        {
            Id = id;
        }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : class { }
}

namespace Volo.Abp.Domain.Services
{
    public abstract class DomainService : ITransientDependency
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected IGuidGenerator GuidGenerator => LazyServiceProvider.LazyGetRequiredService<IGuidGenerator>();
    }
}

namespace Volo.Abp.Guids
{
    public interface IGuidGenerator
    {
        Guid Create();
    }

    public class SimpleGuidGenerator : IGuidGenerator, ITransientDependency
    {
        /// <summary>
        /// Gives random ids, whereas ABP's default IGuidGenerator gives sequential ones.
        /// </summary>
        public Guid Create() => Guid.NewGuid();
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    public interface ICurrentTenant
    {
        Guid? Id { get; }

        /// <summary>Sets the ambient tenant until the returned object is disposed.</summary>
        IDisposable Change(Guid? id);
    }

    public class CurrentTenant : ICurrentTenant, ITransientDependency
    {
        private static readonly AsyncLocal<Guid?> Current = new();

        public Guid? Id => Current.Value;

        public IDisposable Change(Guid? id)
        {
            var parent = Current.Value;
            Current.Value = id;
            return new DisposeAction(() => Current.Value = parent);
        }
    }
}

namespace Volo.Abp.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ConnectionStringNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}
