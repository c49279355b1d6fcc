// Stand-in for MyApp.Common (not served here): Result wrapper, enums, toast service and toast model.
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;

namespace MyApp.Common.Wrapper
{
    public enum ResultErrorCodes { Default, Invalid }
    public enum ResultSuccessCodes { Default }

    public class Result<T>
    {
        public bool Succeeded { get; set; }
        public List<string> Messages { get; set; } = [];
        public T? Data { get; set; }

        public static Task<Result<T>> FailAsync(ResultErrorCodes code, string? message) => FailAsync(default, code, message);
        public static Task<Result<T>> FailAsync(T? data, ResultErrorCodes code, string? message) => Create(false, data, message);
        public static Task<Result<T>> SuccessAsync(ResultSuccessCodes code, string? message) => SuccessAsync(default, code, message);
        public static Task<Result<T>> SuccessAsync(T? data, ResultSuccessCodes code, string? message) => Create(true, data, message);

        private static Task<Result<T>> Create(bool ok, T? data, string? message)
        {
            var r = new Result<T> { Succeeded = ok, Data = data };
            if (message != null) r.Messages.Add(message);
            return Task.FromResult(r);
        }
    }
}

namespace MyApp.Common.Enums
{
    public enum FormAction { Add, Edit, Clone }
    public enum AdsToastLevel { Success, Error }
}

namespace MyApp.Common.Services
{
    public interface IAdsToastService { void ShowToast(string message, AdsToastLevel level); }

    public sealed record AdsToast(string Message, AdsToastLevel Level);

    // Keeps the toasts shown in this scope; the host renders them on Changed.
    public class AdsToastService : IAdsToastService
    {
        private readonly List<AdsToast> _toasts = [];
        public IReadOnlyList<AdsToast> Toasts => _toasts;
        public event Action? Changed;

        public void ShowToast(string message, AdsToastLevel level)
        {
            _toasts.Add(new AdsToast(message, level));
            Changed?.Invoke();
        }
    }
}

namespace MyApp.Common.Data.Models
{
    public class ResultToastModel(Result<int> result)
    {
        public string ResultDescription { get; } = result.Messages.FirstOrDefault() ?? "";
        public AdsToastLevel AdsToastLevel { get; } = result.Succeeded ? AdsToastLevel.Success : AdsToastLevel.Error;
    }
}
