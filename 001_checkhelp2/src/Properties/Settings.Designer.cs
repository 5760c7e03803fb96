namespace checkhelp2.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RtlLayot
        {
            get { return ((bool)(this["RtlLayot"])); }
            set { this["RtlLayot"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-GB")]
        public string Language
        {
            get { return ((string)(this["Language"])); }
            set { this["Language"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2057")]
        public int LanguageLCID
        {
            get { return ((int)(this["LanguageLCID"])); }
            set { this["LanguageLCID"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2.Properties.Resources")]
        public string ResourceName
        {
            get { return ((string)(this["ResourceName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("trace.flag")]
        public string LOG_TRACE_FLAG_FILE
        {
            get { return ((string)(this["LOG_TRACE_FLAG_FILE"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tracedebug.flag")]
        public string LOG_TRACEDEBUG_FLAG_FILE
        {
            get { return ((string)(this["LOG_TRACEDEBUG_FLAG_FILE"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2.log")]
        public string LOG_TRACE_FILE
        {
            get { return ((string)(this["LOG_TRACE_FILE"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CKEY
        {
            get { return ((string)(this["CKEY"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2")]
        public string APPLICATION_NAME
        {
            get { return ((string)(this["APPLICATION_NAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_{0}.xml")]
        public string LAYOUT_XML_BRAND_FILENAME
        {
            get { return ((string)(this["LAYOUT_XML_BRAND_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout.xml")]
        public string LAYOUT_XML_DEFAULT_FILENAME
        {
            get { return ((string)(this["LAYOUT_XML_DEFAULT_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_landscape_ltr.xml")]
        public string LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME
        {
            get { return ((string)(this["LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_landscape_rtl.xml")]
        public string LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME
        {
            get { return ((string)(this["LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_portrait_ltr.xml")]
        public string LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME
        {
            get { return ((string)(this["LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_portrait_rtl.xml")]
        public string LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME
        {
            get { return ((string)(this["LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ConnectProcess.exe")]
        public string CONNECT_PROCESS
        {
            get { return ((string)(this["CONNECT_PROCESS"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftp.updates.example")]
        public string UpdateFtpHost
        {
            get { return ((string)(this["UpdateFtpHost"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ftp-user>")]
        public string UpdateFtpUser
        {
            get { return ((string)(this["UpdateFtpUser"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ftp-password>")]
        public string UpdateFtpPassword
        {
            get { return ((string)(this["UpdateFtpPassword"])); }
        }
    }
}
