/*
 * Edits an existing currency's name, sign and decimal settings. Handle forwards the request with
 * MainHandleAsync to the base ExecuteHandlerAsync at ReadCommitted isolation. MainHandleAsync
 * validates the request and loads the Moneda by CodiMoneda. It applies the request values through
 * Moneda.ModificarMoneda, saves, and then commits or rolls back depending on IsDbSuccess. The code
 * itself is only used to find the record; this handler never changes it.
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

namespace MyApp.Monedes.StdFormPlugin.Commands.Edit;

internal class ModificarMonedaReqHandler : ModificarReqHandlerBase<Moneda, ModificarMonedaReq, ModificarMonedaRes>, IRequestHandler<ModificarMonedaReq, Result<ModificarMonedaRes>>
{
    #region Properties

    private ILogger<ModificarMonedaReqHandler> _logger;
    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IValidator<ModificarMonedaReq> _validator;

    #endregion
    #region Constructors

    public ModificarMonedaReqHandler(
        IDbCtxWrapperFactory dbCtxWrapperFactory,
        ILogger<ModificarMonedaReqHandler> logger,
        IStringLocalizer<MonedesTranslation> trad,
        IValidator<ModificarMonedaReq> validator
    ) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "ModificarMonedaReqHandler";
    }

    #endregion
    #region Methods

    // Method to hande interface
    public async Task<Result<ModificarMonedaRes>> Handle(ModificarMonedaReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    // Creates the main delegate
    public async Task<Result<ModificarMonedaRes>> MainHandleAsync(ModificarMonedaReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid )
        {
            // Failed validation reports -1 and skips the lookup and save.
            return await FailedResponseAsync(-1);
        }

        //Vigila que la moneda existeix
        var moneda = await ctx.FindAsync<Moneda>(req.CodiMoneda);
        // The currency code is the key for the lookup; if it is missing, the failure is reported
        // as not found.
        if (moneda == null) return await FailedResponseAsync(NotFoundDbResult);

        // Name, sign and both decimal settings are applied to the loaded entity; no Update call is
        // made before the save.
        ModificarMoneda(moneda, req);
        // DbIResult is shared with the base class: IsDbSuccess tests it, and CreateFailedResponse
        // copies it into ResultCode.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }
        
        // When the save is not a success, the transaction is rolled back and the save result is
        // returned as the failure code.
        await tx.RollbackAsync();
        return await FailedResponseAsync(DbIResult);
    }

    public override ModificarMonedaRes CreateSuccedResponse(string message)
    {
        // ResultCode 1 marks success; no Id or key is returned.
        return new ModificarMonedaRes()
        {
            ResultCode = 1,
            ResultMessage = message
        };
    }

    public override ModificarMonedaRes CreateFailedResponse(string message)
    {
        // ResultCode comes from the DbIResult field, not from a parameter.
        return new ModificarMonedaRes()
        {
            ResultCode = DbIResult,
            ResultMessage = message
        };
    }

    //Converteix el resultat de l'operació de BBDD a un missatge de l'aplicació
    public override string GetTranslation(int dbResult)
    {
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }

    //Actualitza els paramatres del cmd a la moneda
    private void ModificarMoneda(Moneda moneda, ModificarMonedaReq cmd)
    {
        // CodiMoneda is not passed, so the currency keeps the code it was found by.
        moneda.ModificarMoneda(cmd.NomMoneda, cmd.Signe, cmd.DecimalImport, cmd.DecimalPreu);
    }

    #endregion
}
