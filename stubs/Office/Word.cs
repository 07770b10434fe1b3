// Stand-in for Microsoft.Office.Interop.Word: the editor of an Outlook inspector (Inspector.WordEditor) and its selection event.
// Like Outlook, one editor instance serves every mail window (Document.Application); a new Application() is another Word,
// as a started Word process would be, and hears no selection made in Outlook.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);

    public class Application
    {
        internal static readonly Application outlookEditor = new Application();
        ApplicationEvents4_WindowSelectionChangeEventHandler selectionChange;
        internal Document active;
        /// <summary>
        /// With no document open this gives null, unlike Word, which throws an error instead.
        /// </summary>
        public Document ActiveDocument => active;
        public Selection Selection => active?.selection;
        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange { add => selectionChange += value; remove => selectionChange -= value; }
        internal void Raise(Selection s) => selectionChange?.Invoke(s);
    }

    public class Document
    {
        internal readonly string text;
        internal readonly Selection selection;
        internal Document(string text) { this.text = text ?? ""; selection = new Selection(this); Activate(); }
        public Application Application => Application.outlookEditor;
        public void Activate() => Application.active = this;
    }

    public class Selection
    {
        readonly Document doc;
        internal Selection(Document doc) { this.doc = doc; }
        public int Start { get; private set; }
        public int End { get; private set; }
        public string Text => doc.text.Substring(Start, End - Start);

        public void SetRange(int Start, int End)
        {
            this.Start = System.Math.Max(0, System.Math.Min(Start, doc.text.Length));
            this.End = System.Math.Max(this.Start, System.Math.Min(End, doc.text.Length));
            doc.Application.Raise(this);
        }
    }
}
