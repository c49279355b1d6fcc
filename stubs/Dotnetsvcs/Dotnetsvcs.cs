// Stand-in for Dotnetsvcs (not served here): a thin unit-of-work wrapper over EF Core, and the projection factory.
using System.Data;
using Autofac;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Dotnetsvcs.DbCtx.Abstractions
{
    public interface IDbCtxWrapperFactory { IDbCtxWrapper Create(); }

    public interface IDbCtxWrapper : IAsyncDisposable
    {
        Task AddAsync<TEntity>(TEntity entity) where TEntity : class;
        Task<TEntity?> FindAsync<TEntity>(params object[] keyValues) where TEntity : class;
        void Remove<TEntity>(TEntity entity) where TEntity : class;
        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
        IQueryable<TEntity> Set<TEntity>() where TEntity : class;
        IQueryable<TEntity> SetAsNoTracking<TEntity>() where TEntity : class;
        Task<ITxWrapper> BeginTransactionAsync(IsolationLevel isolationLevel, CancellationToken cancellationToken = default);
    }
}

namespace Dotnetsvcs.DbCtx.Abstractions.Transactions
{
    public interface ITxWrapper : IAsyncDisposable { Task CommitAsync(); Task RollbackAsync(); }
}

namespace Dotnetsvcs.Svc.Abstractions
{
    public interface IProjectionFactory<TProjection> { TProjection Create(); }
}

namespace Dotnetsvcs.DbCtx
{
    using Dotnetsvcs.DbCtx.Abstractions;
    using Dotnetsvcs.Svc.Abstractions;

    // Creates one context per wrapper and disposes all of them when the owning scope ends.
    internal sealed class DbCtxWrapperFactory<TDbContext>(IDbContextFactory<TDbContext> factory)
        : IDbCtxWrapperFactory, IDisposable, IAsyncDisposable where TDbContext : DbContext
    {
        private readonly List<DbContext> _created = [];

        public IDbCtxWrapper Create()
        {
            var db = factory.CreateDbContext();
            lock (_created) _created.Add(db);
            return new DbCtxWrapper(db);
        }

        public void Dispose() { foreach (var db in _created) db.Dispose(); _created.Clear(); }

        public async ValueTask DisposeAsync() { foreach (var db in _created) await db.DisposeAsync(); _created.Clear(); }
    }

    internal sealed class DbCtxWrapper(DbContext db) : IDbCtxWrapper
    {
        public async Task AddAsync<TEntity>(TEntity entity) where TEntity : class => await db.AddAsync(entity);

        // Also loads the entity's collections, so aggregate methods (Moneda.ModificarCanvi) see them.
        public async Task<TEntity?> FindAsync<TEntity>(params object[] keyValues) where TEntity : class
        {
            var entity = await db.FindAsync<TEntity>(keyValues);
            if (entity != null)
                foreach (var col in db.Entry(entity).Collections)
                    if (!col.IsLoaded) await col.LoadAsync();
            return entity;
        }

        public void Remove<TEntity>(TEntity entity) where TEntity : class => db.Remove(entity);
        public Task<int> SaveChangesAsync(CancellationToken cancellationToken = default) => db.SaveChangesAsync(cancellationToken);
        public IQueryable<TEntity> Set<TEntity>() where TEntity : class => db.Set<TEntity>();
        public IQueryable<TEntity> SetAsNoTracking<TEntity>() where TEntity : class => db.Set<TEntity>().AsNoTracking();

        // Microsoft.Data.Sqlite accepts ReadCommitted and runs it as Serializable (SQLite's only level across connections).
        public async Task<ITxWrapper> BeginTransactionAsync(IsolationLevel isolationLevel, CancellationToken cancellationToken = default) =>
            new TxWrapper(await db.Database.BeginTransactionAsync(isolationLevel, cancellationToken));

        public ValueTask DisposeAsync() => db.DisposeAsync();
    }

    internal sealed class TxWrapper(IDbContextTransaction tx) : ITxWrapper
    {
        private bool _done;

        public async Task CommitAsync() { await tx.CommitAsync(); _done = true; }

        // A no-op once committed or rolled back.
        public async Task RollbackAsync()
        {
            if (_done) return;
            _done = true;
            await tx.RollbackAsync();
        }

        // EF rolls back a transaction that is disposed while still open.
        public ValueTask DisposeAsync() => tx.DisposeAsync();
    }

    internal sealed class ProjectionFactory<TProjection>(ILifetimeScope scope) : IProjectionFactory<TProjection>
    {
        public TProjection Create() => (TProjection)scope.Resolve(typeof(TProjection));
    }
}
