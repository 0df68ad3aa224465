// Stand-in for the NGUI UI plugin: the widget classes (UIRect, UIWidget, UILabel, UISprite).
// They hold the values the scripts set; nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    // The nearest UIRect on an ancestor object (not on this object), or null.
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
            }
            return null;
        }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }
}

public class UIWidget : UIRect
{
    private float mAlpha = 1f;

    // Opacity, kept between 0 and 1.
    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = System.Math.Clamp(value, 0f, 1f); }
    }

    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
}

public class UILabel : UIWidget
{
    private string mText = "";

    // Never null: null is stored as "".
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}
