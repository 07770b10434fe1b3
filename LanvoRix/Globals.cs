namespace LanvoRix
{
    /// <summary>
    /// Accesso globale all'istanza dell'add-in (parte generata da VSTO in ThisAddIn.Designer.cs)
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        /// <summary>
        /// This is null until assigned by the add-in's startup code.
        /// </summary>
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
