// Stand-in for TextMeshPro (text rendering): TextMeshProUGUI, the UI label.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
