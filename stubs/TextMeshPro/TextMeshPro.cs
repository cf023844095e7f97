// Stand-in for TextMeshPro (text rendering): TextMeshPro, the world-space label.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
