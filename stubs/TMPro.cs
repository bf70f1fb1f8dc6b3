// Stand-in for TextMesh Pro (TMPro): a UI text graphic.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic { public string text; }
}
