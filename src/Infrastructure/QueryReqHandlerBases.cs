using Dotnetsvcs.DbCtx.Abstractions;
using MyApp.Common.Wrapper;

namespace MyApp.Monedes.StdFormPlugin.Infrastructure;

/// <summary>
/// Base of the queries that answer one model, or null when nothing is found.
/// </summary>
public abstract class SingleReqHandlerBase<TReq, TModel> : ReqHandlerBase<TReq, TModel>
{
    protected SingleReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }

    protected Task<Result<TModel>> SuccedResponseAsync(TModel? data) =>
        Result<TModel>.SuccessAsync(data, ResultSuccessCodes.Default, null);
}

/// <summary>
/// Base of the queries that answer an IQueryable. The grid enumerates it after the handler has returned,
/// so the context stays open; the wrapper factory disposes it at scope end.
/// </summary>
public abstract class QueryableReqHandlerBase<TReq, TRes> : ReqHandlerBase<TReq, IQueryable<TRes>>
{
    protected QueryableReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }

    protected override bool DisposeContext => false;

    protected Task<Result<IQueryable<TRes>>> SuccedResponseAsync(IQueryable<TRes> data) =>
        Result<IQueryable<TRes>>.SuccessAsync(data, ResultSuccessCodes.Default, null);
}
