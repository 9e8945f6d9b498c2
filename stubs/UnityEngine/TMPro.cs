// Stand-in for the Unity engine's TextMesh Pro texts and input fields. Nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public enum ContentType { Standard, IntegerNumber }

        private string value = "";

        public ContentType contentType { get; set; }

        /// <summary>
        /// As in the engine, an IntegerNumber field drops each character that would not leave a
        /// whole number that an int can hold (a leading minus sign aside).
        /// </summary>
        public string text
        {
            get => value;
            set
            {
                if (contentType != ContentType.IntegerNumber)
                {
                    this.value = value;
                    return;
                }
                this.value = "";
                foreach (char c in value)
                {
                    string next = this.value + c;
                    if (next == "-" || (char.IsAsciiDigit(c) && int.TryParse(next, out _)))
                    {
                        this.value = next;
                    }
                }
            }
        }
    }
}
