// Stand-in for I2 Localization's LocalizationManager: the current language is kept.
namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguage { get; set; } = "English";
	}
}
