/*
 * Draws a ring in screen space with immediate-mode GL after the camera renders. OnPostRender
 * passes a fixed centre and radii to drawRadar, which emits the quads and advances radarPhase by 8
 * degrees per call, shifting the ring's start angle each frame.
 */
using UnityEngine;

public class DrawRadius : MonoBehaviour {
    public int radarPhase;
    public float x1;
    public float y1;
    public float x2;
    public float y2;
    public float x3;
    public float y3;
    public float x4;
    public float y4;
    public float x5;
    public float y5;
    public float alpha;
    public float alpha_m;
    public Material mat;

    void Start()
    {
        radarPhase = 0;
    }
    void Update () {

	}

    private void drawRadar(Vector3 centerPoint, float baseRadius, float FireRadius)
    {
        // radarPhase is in degrees; 2π/360 converts it to radians, and each loop step moves
        // alpha_m back one more degree.
        int degrees = radarPhase;

        float colR = 160f;
        float colG = 160f;
        float colB = 190f;

        float r = FireRadius / 2f;
        float rBase = baseRadius;

        x1 = centerPoint.x;
        y1 = centerPoint.y;

        int fullSpin = 360;
        int SpinItr = 360;
        alpha_m = 0;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.LoadOrtho();
        // GL.LoadOrtho maps the viewport to 0..1 on both axes, so (0.5, 0.5) is the screen centre;
        // with the arguments passed, the ring spans radius 0.02 to 0.4/2 = 0.2.
        GL.Begin(GL.QUADS);

        alpha_m = -degrees * 2 * Mathf.PI / fullSpin;
        for (int i = 0; i <= SpinItr; ++i)
        {
            alpha = i / SpinItr;
            alpha_m = alpha_m - ((2 * Mathf.PI) / fullSpin);
            // The shades are given in 0..255; Color takes 0..1.
            GL.Color(new Color(colR / 255f, colG / 255f, colB / 255f, 100 / 255f));

            x2 = x1 + r * Mathf.Cos(alpha_m);
            y2 = y1 + r * Mathf.Sin(alpha_m);
            x3 = x1 + r * Mathf.Cos(alpha_m - ((2 * Mathf.PI) / fullSpin));
            y3 = y1 + r * Mathf.Sin(alpha_m - ((2 * Mathf.PI) / fullSpin));

            x4 = x1 + rBase * Mathf.Cos(alpha_m);
            y4 = y1 + rBase * Mathf.Sin(alpha_m);           
            x5 = x1 + rBase * Mathf.Cos(alpha_m - ((2 * Mathf.PI) / fullSpin));
            y5 = y1 + rBase * Mathf.Sin(alpha_m - ((2 * Mathf.PI) / fullSpin));

            // Each quad spans one degree: inner point at alpha_m, inner one degree back, outer one
            // degree back, outer at alpha_m.
            GL.Vertex3(x4, y4, 0);
            GL.Vertex3(x5, y5, 0);
            GL.Vertex3(x3, y3, 0);
            GL.Vertex3(x2, y2, 0);
        }

         GL.End();
         GL.PopMatrix();

        // Phase takes the values 0, 8, ..., 360; the step after 360 gives 368, which resets it to
        // 0.
        radarPhase += 8;
        if (radarPhase > fullSpin)
        {
            radarPhase = 0;
        }
    }

    void OnPostRender()
    {
        if (!mat)
        {
            Debug.LogError("Please Assign a material on the inspector");
            return;
        }

        drawRadar(new Vector3(0.5f, 0.5f, -2), 0.02f, 0.4f);
            
    }
}
