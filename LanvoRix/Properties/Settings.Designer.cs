namespace LanvoRix.Properties
{
    /// <summary>
    /// Impostazioni dell'add-in viste dal ribbon: lette e salvate nel file Settings.xml (LanvoRix.Settings)
    /// </summary>
    internal sealed partial class Settings
    {
        private static Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string Language
        {
            get { return LanvoRix.Settings.Instance.Language; }
            set { LanvoRix.Settings.Instance.Language = value; }
        }

        public void Save()
        {
            LanvoRix.Settings.Instance.Save();
        }
    }
}
