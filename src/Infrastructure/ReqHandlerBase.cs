using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using MyApp.Common.Wrapper;
using System.Data;

namespace MyApp.Monedes.StdFormPlugin.Infrastructure;

/// <summary>
/// Runs a handler's main delegate inside its own context and transaction.
/// </summary>
public abstract class ReqHandlerBase<TReq, TResult>
{
    #region Properties

    // Codi per a una excepció no controlada (-1 és entrada invàlida)
    protected const int ExceptionDbResult = -2;

    private readonly IDbCtxWrapperFactory _dbCtxWrapperFactory;

    protected Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TResult>>> MainHandleDelegate { get; set; } = default!;
    protected string MethodInvoker { get; set; } = string.Empty;

    // False when the result still needs the context after the handler returns
    protected virtual bool DisposeContext => true;

    #endregion
    #region Constructors

    protected ReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory)
    {
        _dbCtxWrapperFactory = dbCtxWrapperFactory ?? throw new ArgumentNullException("DbCtxWrapperFactory not injected!");
    }

    #endregion
    #region Methods

    protected async Task<Result<TResult>> ExecuteHandlerAsync(TReq req, IsolationLevel isolationLevel,
        Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TResult>>> mainHandle,
        CancellationToken cancellationToken)
    {
        var ctx = _dbCtxWrapperFactory.Create();
        ITxWrapper? tx = null;
        try
        {
            tx = await ctx.BeginTransactionAsync(isolationLevel, cancellationToken);
            return await mainHandle(req, ctx, tx, cancellationToken);
        }
        catch (Exception ex)
        {
            LogError(ex, MethodInvoker);
            if (tx != null) await tx.RollbackAsync();
            return await Result<TResult>.FailAsync(ResultErrorCodes.Default, GetTranslation(ExceptionDbResult));
        }
        finally
        {
            // Una transacció no confirmada es desfà aquí
            if (tx != null) await tx.DisposeAsync();
            if (DisposeContext) await ctx.DisposeAsync();
        }
    }

    public abstract string GetTranslation(int dbResult);
    public abstract void LogError(Exception ex, string message);

    #endregion
}
