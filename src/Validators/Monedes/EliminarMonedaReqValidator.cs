/*
 * Validates an EliminarMonedaReq. The only rule is that CodiMoneda is not null, empty or
 * whitespace, and a failure gives a localized message.
 */
using FluentValidation;

namespace MyApp.Monedes.StdFormPlugin.Validators.Monedes;

public class EliminarMonedaReqValidator : AbstractValidator<Data.Requests.EliminarMonedaReq>
{
    public EliminarMonedaReqValidator(Microsoft.Extensions.Localization.IStringLocalizer<MyApp.Monedes.StdSharedPlugin.App.Translations.MonedesTranslation> localizer)
    {
        RuleFor(request => request.CodiMoneda)
            .Must(x => !string.IsNullOrWhiteSpace(x))
            .WithMessage(x => localizer["Codi és un camp obligatori!"])
            ;
    }
}
