namespace MyApp.Monedes.StdSharedPlugin.App.Translations;

/// <summary>
/// Marker class for IStringLocalizer&lt;MonedesTranslation&gt;.
/// </summary>
public class MonedesTranslation
{
}
