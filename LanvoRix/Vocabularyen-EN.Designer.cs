namespace LanvoRix {
    /// <summary>
    ///   Classe di risorse per il vocabolario inglese (solo i membri usati).
    /// </summary>
    internal class Vocabularyen_EN {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LanvoRix.Vocabularyen-EN", typeof(Vocabularyen_EN).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string InfoSync {
            get {
                return ResourceManager.GetString("InfoSync");
            }
        }
    }
}
