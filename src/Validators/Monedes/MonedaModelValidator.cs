/*
 * Validates the currency form model: a required code of at most 3 characters, an optional name and
 * sign with length limits, and import and price decimal counts between 0 and 4 inclusive.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Validators.Monedes;

public class MonedaModelValidator : AbstractValidator<MonedaModel>
{
    public MonedaModelValidator(IStringLocalizer<MonedesTranslation> localizer)
    {
        // Both checks run on the code. An empty or blank value fails the Must rule, while "EURO"
        // passes it but fails the 3-character limit.
        RuleFor(request => request.CodiMoneda)
            .Must(x => !string.IsNullOrWhiteSpace(x))
            .WithMessage(x => localizer["Codi és un camp obligatori!"])
            .MaximumLength(3).WithMessage(x => localizer["Codi ha de tenir màxim 3 caràcters"]);

        // MaximumLength treats null as valid, so the name, and likewise the sign, may be left
        // empty.
        RuleFor(request => request.NomMoneda)
            .MaximumLength(30).WithMessage(x => localizer["Nom ha de tenir màxim 30 caràcters"]);

        RuleFor(request => request.Signe)
            .MaximumLength(3).WithMessage(x => localizer["Signe ha de tenir màxim 3 caràcters"]);

        // A value of 4 passes and 5 fails. The same bounds apply to the price decimals below.
        RuleFor(request => request.DecimalImport)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals import ha de ser 0 a 4!"]);

        RuleFor(request => request.DecimalPreu)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals preu ha de ser 0 a 4!"]);
    }
}
