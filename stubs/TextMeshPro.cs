// Stand-in for TextMeshPro (TMPro): a text label with its colour and the page it shows.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public int pageToDisplay = 1;
    }
}
