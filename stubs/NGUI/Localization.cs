// Stand-in for NGUI 2.x's Localization: no language file is here, so Get gives back the key, as
// NGUI does for a key that no language holds; the chosen language is kept.
public class Localization
{
	static Localization current;

	public static Localization instance { get { if (current == null) current = new Localization(); return current; } }

	public string startingLanguage;
	public string currentLanguage { get; set; }

	public string Get(string key) { return key; }
}
