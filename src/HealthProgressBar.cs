/*
 * Draws a small health bar above an enemy with Unity's immediate-mode GUI, tinted by the health
 * left. Setting isShow starts a 90-frame window in Update, and OnGUI skips drawing once that
 * window ends unless health is at or below 60%.
 */
using UnityEngine;

public class HealthProgressBar : MonoBehaviour
{
    public Color[] colors;
    public Texture2D baseTexture;

    //--

    public UnitEnemy unitEnemy; 
    private int counterTimerStart;
    private int counterTimerEnd;

    public bool isShow;

    //--

    public int pixelOffset = 4;
    public int barHeight = 5;
    public int barWidth = 50;
    public int barSpacing = 4;
    public int borderSize = 1;
    public Color borderColor = Color.white;

    //--

	// Use this for initialization
	void Start ()
	{
	    unitEnemy = GetComponent<UnitEnemy>();
        counterTimerStart = 0;
        counterTimerEnd = 0;
	}
	
    /// <summary>
    /// Setting isShow restarts the count from 0 toward 90. The flag is cleared at once, so each
    /// request restarts the window only once.
    /// </summary>
    void Update()
    {
        if (isShow)
        {
            isShow = false;
            counterTimerStart = 0;
            counterTimerEnd = 90;
        }

        if (counterTimerStart != counterTimerEnd)
        {
            counterTimerStart++;
        }

    }

	void OnGUI ()
	{
        int index = 0;
        // Example: 45 of 100 health gives 45, which picks colors[1]. A value above 100 matches no
        // branch and keeps index 0.
        float prc = unitEnemy.HealthCurrent / unitEnemy.HealthFull * 100;
        if (prc <= 100f && prc > 60f)
        {
            index = 0;
        }
        else if (prc <= 60f && prc > 30f)
        {
            index = 1;
        }
        else if (prc <= 30f)
        {
            index = 2;
        }

        if (counterTimerStart == counterTimerEnd && index == 0) return;

        //--
        // Get the position of the monster
        Bounds b = unitEnemy.sprite.renderer.bounds;
        Vector3 size = b.extents;

        var monsterSize = size;
        var offset = new Vector3(monsterSize.x * -1, monsterSize.y, 0);

        var position = new Vector3(unitEnemy.transform.position.x, unitEnemy.transform.position.y, 0) + offset;

        // Get the screen position
        var screenPosition = Camera.main.WorldToScreenPoint(position);
        
        // Create a Rect in GUI Space - Notice the y position is flipped here
        var rect = new Rect(screenPosition.x - pixelOffset, Screen.height - screenPosition.y - pixelOffset, barWidth, barHeight);
        
        GUI.color = borderColor;
        // The border is the base texture stretched borderSize pixels past the bar on each side.
        // The background that follows is also drawn in the border color.
        var borderRect = new Rect(rect.x - borderSize, rect.y - borderSize, rect.width + (borderSize * 2), rect.height + (borderSize * 2));
        GUI.DrawTexture(borderRect,baseTexture);

        GUI.DrawTexture(rect,baseTexture);

        GUI.color = colors[index];

        // The fill keeps its left edge and shrinks by the health fraction: 50 pixels at 45% health
        // becomes 22.5.
        rect.width *= unitEnemy.HealthCurrent / unitEnemy.HealthFull;
        GUI.DrawTexture(rect,baseTexture);
        rect.y += barHeight + barSpacing;

	}

}
