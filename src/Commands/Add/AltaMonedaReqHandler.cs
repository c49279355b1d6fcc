/*
 * Creates a currency record from an AltaMonedaReq. Handle passes the request and MainHandleAsync
 * to the base ExecuteHandlerAsync at ReadCommitted isolation. MainHandleAsync validates the
 * request, builds a Moneda with a fresh Guid, and adds and saves it. It then commits or rolls back
 * the transaction itself. The response builders depend on state that MainHandleAsync leaves
 * behind: registre supplies the new Id and code on success, and DbIResult supplies the failure
 * code.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;
using System.Data;

using MyApp.Domain.Entities;

namespace MyApp.Monedes.StdFormPlugin.Commands.Add;

internal class AltaMonedaReqHandler : AltaReqHandlerBase<Moneda, AltaMonedaReq, AltaMonedaRes>, IRequestHandler<AltaMonedaReq, Result<AltaMonedaRes>>
{
    #region Properties

    private ILogger<AltaMonedaReqHandler> _logger;
    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IValidator<AltaMonedaReq> _validator;
    /// <summary>
    /// Holds the entity created by the latest MainHandleAsync call so CreateSuccedResponse can
    /// return its Id and CodiMoneda; while it is null, those fall back to Guid.Empty and an empty
    /// string.
    /// </summary>
    private Moneda? registre = null;

    #endregion
    #region Constructors

    public AltaMonedaReqHandler(
        IDbCtxWrapperFactory dbCtxWrapperFactory,
        IStringLocalizer<MonedesTranslation> trad,
        ILogger<AltaMonedaReqHandler> logger,
        IValidator<AltaMonedaReq> validator
    ) : base(dbCtxWrapperFactory)
    {
        // Set this params
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        // always after set params
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "AltaMonedaReqHandler";
    }

   #endregion
    #region Methods

    // Method to hande interface
    public async Task<Result<AltaMonedaRes>> Handle(AltaMonedaReq req, CancellationToken cancellationToken)
    {
        // The delegate gets the context and transaction from the base class and decides for itself
        // whether to commit or roll back.
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    // Creates the main delegate
    public async Task<Result<AltaMonedaRes>> MainHandleAsync(AltaMonedaReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid)
        {
            // Input that fails validation stops here with -1, before any database work; the
            // individual validation errors are not carried into the response.
            return await FailedResponseAsync(-1);
        }

        //Create Moneda
        registre = CreateMoneda(req);
        // registre is assigned before the save so the success response built afterwards can read
        // the new entity.
        await ctx.AddAsync(registre);

        // The save result is kept in DbIResult because IsDbSuccess and CreateFailedResponse both
        // read it.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);
        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }

        await tx.RollbackAsync();
        return await FailedResponseAsync(DbIResult);
    }

    // Crea objecte de tipus especific amb els valors de req
    private Moneda CreateMoneda(AltaMonedaReq cmd)
    {
        // The Id is generated here with Guid.NewGuid, so it is known before the save runs.
        return new Moneda(
            Guid.NewGuid(),
            cmd.CodiMoneda,
            cmd.NomMoneda,
            cmd.Signe,
            cmd.DecimalImport,
            cmd.DecimalPreu
            );
    }

    public override AltaMonedaRes CreateSuccedResponse(string message)
    {
        return new AltaMonedaRes()
        {
            ResultCode = 1,
            ResultMessage = message,
            Id = registre != null ? registre.Id : Guid.Empty,
            PkeysDto = new()
            {
                CodiMoneda = registre != null ? registre.CodiMoneda : string.Empty
            }
        };
    }

    /// <summary>
    /// ResultCode is read from the DbIResult field rather than passed in, so it reflects the last
    /// value stored there.
    /// </summary>
    public override AltaMonedaRes CreateFailedResponse(string message)
    {
        return new AltaMonedaRes()
        {
            ResultCode = DbIResult,
            ResultMessage = message
        };
    }

    public override string GetTranslation(int dbResult)
    {
        // The numeric db result is first mapped to a message key by DbResultsMap, then localized
        // through the MonedesTranslation resources.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }

    #endregion
}
