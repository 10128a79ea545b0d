namespace SolroNor.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Mono пишет в user.config пустым каждый параметр, значение которого взято по умолчанию или ещё не прочитано
        /// (SettingsPropertyValue.SerializedValue), и при следующем запуске он читается пустым: перед записью каждое
        /// значение присваивается заново, и записывается настоящее значение, как в .NET.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.Save();
        }
    }
}
