/*
 * Turns a database result count into a wrapped command response. A derived handler sets DbIResult
 * before calling SuccedResponseAsync, or passes its count to FailedResponseAsync; either way the
 * count is translated through GetTranslation, and the subclass builds the response object around
 * that message. The three subclasses below add only a constructor.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using MyApp.Common.Wrapper;

namespace MyApp.Monedes.StdFormPlugin.Infrastructure;

/// <summary>
/// Shared part of the add, edit and delete handlers: the database result and the responses built from it.
/// </summary>
public abstract class CommandReqHandlerBase<TEntity, TReq, TRes> : ReqHandlerBase<TReq, TRes>
{
    #region Properties

    // Codi per a un registre que no existeix (cap fila afectada)
    protected const int NotFoundDbResult = 0;

    /// <summary>
    /// SuccedResponseAsync translates this value, so it must be set first; FailedResponseAsync
    /// overwrites it with its own argument.
    /// </summary>
    protected int DbIResult { get; set; }

    #endregion
    #region Constructors

    protected CommandReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }

    #endregion
    #region Methods

    /// <summary>
    /// Only counts above zero pass: 1 or 3 gives true, while NotFoundDbResult (0), -1 and
    /// ExceptionDbResult (-2) give false.
    /// </summary>
    protected bool IsDbSuccess(int dbResult) => dbResult > 0;

    protected Task<Result<TRes>> SuccedResponseAsync()
    {
        var message = GetTranslation(DbIResult);
        return Result<TRes>.SuccessAsync(CreateSuccedResponse(message), ResultSuccessCodes.Default, message);
    }

    protected Task<Result<TRes>> FailedResponseAsync(int dbResult)
    {
        // CreateFailedResponse llegeix DbIResult
        DbIResult = dbResult;
        // The message comes from the argument, not the property. The error code is Invalid only
        // for -1; 0, -2 and any other value give Default.
        var message = GetTranslation(dbResult);
        return Result<TRes>.FailAsync(CreateFailedResponse(message),
            dbResult == -1 ? ResultErrorCodes.Invalid : ResultErrorCodes.Default, message);
    }

    public abstract TRes CreateSuccedResponse(string message);
    public abstract TRes CreateFailedResponse(string message);

    #endregion
}

public abstract class AltaReqHandlerBase<TEntity, TReq, TRes> : CommandReqHandlerBase<TEntity, TReq, TRes>
{
    protected AltaReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }
}

public abstract class ModificarReqHandlerBase<TEntity, TReq, TRes> : CommandReqHandlerBase<TEntity, TReq, TRes>
{
    protected ModificarReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }
}

public abstract class EliminarReqHandlerBase<TEntity, TReq, TRes> : CommandReqHandlerBase<TEntity, TReq, TRes>
{
    protected EliminarReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory) : base(dbCtxWrapperFactory) { }
}
