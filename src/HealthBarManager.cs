using UnityEngine;

/// <summary>
/// Draws the values of one HealthBar with GUI above its object and follows it as it moves. Each
/// value is a 0..1 share of a bar in its colour; the bars stack upward. colors needs one entry per
/// value.
/// </summary>
public class HealthBarManager : MonoBehaviour
{
    public Color[] colors;

    private HealthBar healthBar;
    private Texture2D baseTexture;

    private int pixelOffset = 4;
    private int barHeight = 5;
    private int barWidth = 50;
    private int barSpacing = 4;

    void Awake()
    {
        baseTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
        baseTexture.SetPixel(0, 0, Color.white);
        baseTexture.Apply();
    }

    public void Show(HealthBar bar)
    {
        healthBar = bar;
    }

    void LateUpdate()
    {
        // The manager goes with the object it follows.
        if (healthBar == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = healthBar.transform.position;
    }

    void OnGUI()
    {
        if (healthBar == null) return;

        // GUI space has y flipped against the screen.
        var screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        var rect = new Rect(screenPosition.x - barWidth / 2, Screen.height - screenPosition.y - pixelOffset - barHeight, barWidth, barHeight);

        for (int i = 0; i < healthBar.values.Length; i++)
        {
            GUI.color = colors[i];
            var fill = rect;
            fill.width *= Mathf.Clamp01(healthBar.values[i]);
            GUI.DrawTexture(fill, baseTexture);
            rect.y -= barHeight + barSpacing;
        }
    }
}
