namespace LanvoRix.Properties
{
    using System.Drawing;

    /// <summary>
    /// Immagini di stato IM e videochiamata del ribbon (segnaposto vuoti 16x16: le immagini originali non sono nel repository)
    /// </summary>
    internal class Resources
    {
        internal static Bitmap webcam { get { return new Bitmap(16, 16); } }
        internal static Bitmap online { get { return new Bitmap(16, 16); } }
        internal static Bitmap away { get { return new Bitmap(16, 16); } }
        internal static Bitmap No_entry { get { return new Bitmap(16, 16); } }
        internal static Bitmap chat { get { return new Bitmap(16, 16); } }
        internal static Bitmap offline { get { return new Bitmap(16, 16); } }
    }
}
