// Stand-in for the tk2d 2D toolkit (tk2dButton): a press and release of the mouse over the
// button's collider sends messageName to targetObject with the button's own GameObject.
// The toolkit cannot be had here.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "";
    public string buttonUpSprite, buttonDownSprite, buttonPressedSprite;
    bool pressed;

    // Shows the resting sprite that the names now give.
    public void Commit() => Show(buttonUpSprite);

    void Show(string spriteName)
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null && !string.IsNullOrEmpty(spriteName)) sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
    }

    bool UnderMouse()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        Camera cam = Camera.main;
        return box != null && cam != null && box.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1e8f);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && UnderMouse())
        {
            pressed = true;
            Show(buttonDownSprite);
        }
        else if (Input.GetMouseButtonUp(0) && pressed)
        {
            pressed = false;
            Show(buttonUpSprite);
            if (UnderMouse() && targetObject != null) targetObject.SendMessage(messageName, gameObject);
        }
    }
}
