using System.Configuration;

namespace ZimbraClient.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string ZimbraURL { get => (string)this["ZimbraURL"]; set => this["ZimbraURL"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Username { get => (string)this["Username"]; set => this["Username"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Password { get => (string)this["Password"]; set => this["Password"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateURL { get => (string)this["UpdateURL"]; set => this["UpdateURL"] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool browser_enable_spellchecking { get => (bool)this["browser_enable_spellchecking"]; set => this["browser_enable_spellchecking"] = value; }

        [UserScopedSetting, DefaultSettingValue("it-IT")]
        public string spellcheck_dictionaries { get => (string)this["spellcheck_dictionaries"]; set => this["spellcheck_dictionaries"] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool Posta_ShowTooltipOnNewMail { get => (bool)this["Posta_ShowTooltipOnNewMail"]; set => this["Posta_ShowTooltipOnNewMail"] = value; }

        [UserScopedSetting, DefaultSettingValue("5")]
        public decimal Posta_TimeoutNotify { get => (decimal)this["Posta_TimeoutNotify"]; set => this["Posta_TimeoutNotify"] = value; }
    }
}
