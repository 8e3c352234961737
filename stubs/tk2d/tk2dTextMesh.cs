// Stand-in for the tk2d 2D toolkit (tk2dTextMesh): a label whose text and scale show after Commit.
// The toolkit cannot be had here.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Vector3 scale = Vector3.one;
    [SerializeField] string shownText = "";
    [SerializeField] Vector3 shownScale = Vector3.one;

    public string ShownText => shownText;

    // Rebuilds the label with the current text and scale.
    public void Commit()
    {
        shownText = text;
        shownScale = scale;
    }

    public override string Describe() => "text \"" + shownText.Replace("\n", "\\n") + "\" scale " + shownScale;
}
