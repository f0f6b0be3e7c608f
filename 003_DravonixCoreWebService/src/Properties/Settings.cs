/*
 * Serves four read-only web-service addresses through one shared synchronized instance; each web
 * reference's constructor copies one of them into its Url.
 */
using System.Configuration;

namespace Dravonix.Core.WebService.Properties
{
    /// <summary>
    /// Endereços dos serviços web; cada um pode ser trocado na seção applicationSettings
    /// (Dravonix.Core.WebService.Properties.Settings) do .config do programa.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that concurrent reads from several threads are
        /// serialized; Default always hands out this same wrapper.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Application scope makes the value read-only at run time, and the DefaultSettingValue
        /// applies only when the .config supplies none.
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost:8080/ChaveAcesso.asmx")]
        public string UrlChaveAcesso
        {
            // The indexer key must equal the property name exactly; a mismatch throws
            // SettingsPropertyNotFoundException on first read.
            get { return (string)this["UrlChaveAcesso"]; }
        }

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost:8080/ControleSistema.asmx")]
        public string UrlControleSistema
        {
            get { return (string)this["UrlControleSistema"]; }
        }

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost:8080/Geografia.asmx")]
        public string UrlGeografia
        {
            get { return (string)this["UrlGeografia"]; }
        }

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost:8080/Excessoes.asmx")]
        public string UrlExcessoes
        {
            get { return (string)this["UrlExcessoes"]; }
        }
    }
}
