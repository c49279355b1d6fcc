// Example host: does the host program's part for the Monedes plug-in (Autofac, localization, logging,
// toasts, the Sqlite database, a menu and the form page) and no more.
using Autofac;
using Autofac.Extensions.DependencyInjection;
using MonedesHost;
using MonedesHost.Components;

var builder = WebApplication.CreateBuilder(args);
// Serves the framework script from the build output in any environment, as `dotnet run` starts it.
builder.WebHost.UseStaticWebAssets();
builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(HostSetup.ConfigureContainer);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMonedesServices(builder.Configuration.GetConnectionString("Monedes")!);

var app = builder.Build();
HostSetup.CreateDatabase(app.Services);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
