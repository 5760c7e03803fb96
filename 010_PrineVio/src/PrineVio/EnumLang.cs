/*
 * Holds culture names, one per public static string field, for code that compares or sets
 * cultures. The fields are not readonly, so any code can reassign them.
 */
namespace PrineVio
{
    public class EnumLang
    {
        public EnumLang() { }

        /// <summary>
        /// Most values take the language-region form, such as "it-IT". Arabo, Farsi and Israeliano
        /// match the three names the wizard page layout tests literally.
        /// </summary>
        public static string Arabo      = "ar-AE";
        public static string Bulgaro    = "bg-BG";
        public static string Brasiliano = "pt-BR";
        public static string Ceco       = "cs-CZ";
        public static string Croato     = "hr-HR";
        public static string Danese     = "da-DK";
        public static string Finlandese = "fi-FI";
        public static string Farsi      = "fa-IR";
        public static string Francese   = "fr-FR";
        public static string Giapponese = "ja-JP";
        public static string Greco      = "el-GR";
        public static string Inglese    = "en-GB";
        public static string Israeliano = "he-IL";
        public static string Italiano   = "it-IT";
        public static string Lituano    = "lt-LT";
        public static string Norvegese  = "nb-NO";
        public static string Olandese   = "nl-NL";
        public static string Polacco    = "pl-PL";
        public static string Portoghese = "pt-PT";
        public static string Rumeno     = "ro-RO";
        public static string Russo      = "ru-RU";
        /// <summary>
        /// Unlike the others, this value names a script rather than a region.
        /// </summary>
        public static string Serbo      = "sr-Latn";
        public static string Slovacco   = "sk-SK";
        public static string Sloveno    = "sl-SI";
        public static string Spagnolo   = "es-ES";
        public static string Svedese    = "sv-SE";
        public static string Tedesco    = "de-DE";
        public static string Turco      = "tr-TR";
        public static string Ungherese  = "hu-HU";
    }
}
