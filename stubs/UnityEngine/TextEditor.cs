// Stand-in for the Unity engine's TextEditor: copying puts the selected text in the system copy buffer.
namespace UnityEngine
{
    public class TextEditor
    {
        private int selectStart, selectEnd;

        public string text { get; set; } = string.Empty;

        public void SelectAll()
        {
            selectStart = 0;
            selectEnd = text.Length;
        }

        public void Copy()
        {
            GUIUtility.systemCopyBuffer = text.Substring(selectStart, selectEnd - selectStart);
        }
    }
}
