// Stand-in for Blazored.FluentValidation (not served here): runs the model's IValidator<T> from DI on the cascading EditContext.
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.FluentValidation;

public class FluentValidationValidator : ComponentBase, IDisposable
{
    private ValidationMessageStore _store = default!;
    private IValidator _validator = default!;

    [CascadingParameter] public EditContext? EditContext { get; set; }
    [Inject] public IServiceProvider Services { get; set; } = default!;
    /// <summary>
    /// Ignored in this stub, which only resolves IValidator&lt;T&gt; from DI and throws if none is
    /// registered. Blazored instead falls back to scanning assemblies for a validator unless this
    /// is true.
    /// </summary>
    [Parameter] public bool DisableAssemblyScanning { get; set; }

    protected override void OnInitialized()
    {
        var context = EditContext ?? throw new InvalidOperationException("FluentValidationValidator needs a cascading EditContext.");
        _validator = (IValidator)Services.GetRequiredService(typeof(IValidator<>).MakeGenericType(context.Model.GetType()));
        _store = new ValidationMessageStore(context);
        context.OnValidationRequested += OnValidationRequested;
        context.OnFieldChanged += OnFieldChanged;
    }

    private void OnValidationRequested(object? sender, ValidationRequestedEventArgs e) => Validate(null);

    private void OnFieldChanged(object? sender, FieldChangedEventArgs e) => Validate(e.FieldIdentifier);

    // Validates the whole model and keeps the messages of one field, or of all when field is null.
    private void Validate(FieldIdentifier? field)
    {
        var model = EditContext!.Model;
        if (field is { } f)
            _store.Clear(f);
        else
            _store.Clear();
        foreach (var error in _validator.Validate(new ValidationContext<object>(model)).Errors)
        {
            var id = new FieldIdentifier(model, error.PropertyName);
            if (field == null || id.Equals(field.Value))
                _store.Add(id, error.ErrorMessage);
        }
        EditContext.NotifyValidationStateChanged();
    }

    public void Dispose()
    {
        if (EditContext == null)
            return;
        EditContext.OnValidationRequested -= OnValidationRequested;
        EditContext.OnFieldChanged -= OnFieldChanged;
    }
}
