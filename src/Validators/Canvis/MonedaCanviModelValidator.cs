/*
 * Applies the same inclusive 0 to 4 decimal-count checks as the edit request validator, but to the
 * exchange-rate form model, so the model and the edit request are held to one range.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Validators.Canvis;

public class MonedaCanviModelValidator : AbstractValidator<MonedaCanviModel>
{
    public MonedaCanviModelValidator(IStringLocalizer<MonedesTranslation> localizer)
    {
        RuleFor(request => request.DecimalsMonedaOrigen)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals moneda origen ha de ser 0 a 4!"]);

        // The localizer is read only when the rule fails, because WithMessage is given a lambda.
        RuleFor(request => request.DecimalsMonedaDesti)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals moneda destí ha de ser 0 a 4!"]);
    }
}
