/*
 * Turns a fixed list of pixel pairs into a dense Catmull-Rom polyline and draws it as debug lines.
 * Start converts the pairs to world points and has genCatmullRomSplines fill controlPoints. Update
 * and OnDrawGizmosSelected then draw straight segments between consecutive controlPoints.
 */
using UnityEngine;  
    
public class DrawPath: MonoBehaviour {  
    public float coeffCoord;  
    public Vector3[] controlPoints;  
    public Vector3[] inputPoints;  
	// Координаты пути
	public int[] arrPoints = new int[] {
		231,  -50, 231,    8, 232,  44, 240,  109, 257,  174, 299,  228, 
		346,  250, 406,  258, 461,  237, 506,  189, 544,  130, 602,   72, 
		672,   40, 742,   32, 810,   47, 870,   78, 901,  135, 914,  187, 
		915,  221, 916,  257, 914,  306, 916,  363, 913,  494, 910,  583, 
		898,  639, 876,  694, 840,  723, 783,  731, 727,  710, 687,  665, 
		663,  586, 639,  502, 578,  446, 501,  411, 403,  405, 313,  420, 
		246,  459, 199,  524, 174,  608, 161,  672, 164,  754, 164,  810
	};  
   
	// Calculates an array of points on catmull-rom splines  
	private void genCatmullRomSplines(Vector3[] points, int num, int segments, Vector3[] vertices)   
	{  
		int vertexIndex = 0;  
        // Holds the four Catmull-Rom weights for each sample t = 0, 1/segments, ...,
        // (segments-1)/segments; a row weights p[k-1], p[k], p[k+1] and p[k+2] for the curve
        // between p[k] and p[k+1].
        float[][] splineMatrix = new float[segments][];  
        for (int i = 0; i < segments; i++)  
        {  
            splineMatrix[i] = new float[4];  
        }  
		float t = 0;  
		float stepSize = 1.0f/segments;  
		for (int i = 0; i < segments; ++i)   
		{  
			float t2 	= t * t;  
			float t3 	= t2 * t;  
			splineMatrix[i][0] 	= 0.5f * ( -t3 + 2*t2 - t);  
			splineMatrix[i][1] 	= 0.5f * ( 3*t3 - 5*t2 + 2);  
			splineMatrix[i][2] 	= 0.5f * (-3*t3 + 4*t2 + t);   
			splineMatrix[i][3] 	= 0.5f * ( t3 - t2);  
			t += stepSize;  
		}  
    
        // Each of the num-1 spans writes its start point exactly (at t = 0 the weights are 0, 1,
        // 0, 0), then segments-1 interpolated points, and one last point closes the curve, so
        // vertices needs (num-1)*segments+1 entries and num must be at least 3.
        int offset = 0;  
        vertices[vertexIndex].x = points[offset].x;  
        vertices[vertexIndex].y = points[offset].y;  
        vertexIndex++;  
    
        // The first span has no point before p[0], so p[0] takes that weight as well as its own.
        for (int j = 1; j < segments; ++j)  
        {  
            float x = ( splineMatrix[j][0] + splineMatrix[j][1]) * points[offset].x  
                + splineMatrix[j][2] * points[offset + 1].x  
                + splineMatrix[j][3] * points[offset + 2].x;  
            float y = ( splineMatrix[j][0] + splineMatrix[j][1]) * points[offset].y  
                + splineMatrix[j][2] * points[offset + 1].y  
                + splineMatrix[j][3] * points[offset + 2].y;  
            vertices[vertexIndex].x = x;  
            vertices[vertexIndex].y = y;  
            vertexIndex++;  
        }  
    
        for (int i = 1; i < num - 2; ++i)  
        {  
            vertices[vertexIndex].x = points[i].x;  
            vertices[vertexIndex].y = points[i].y;  
            vertexIndex++;  
    
            for (int j = 1; j < segments; ++j)   
            {  
                float x = splineMatrix[j][0] * points[i - 1].x  
                    + splineMatrix[j][1] * points[i ].x  
                    + splineMatrix[j][2] * points[i + 1].x  
                    + splineMatrix[j][3] * points[i + 2].x;  
                float y = splineMatrix[j][0] * points[i - 1].y  
                    + splineMatrix[j][1] * points[i].y  
                    + splineMatrix[j][2] * points[i + 1].y  
                    + splineMatrix[j][3] * points[i + 2].y;  
                vertices[vertexIndex].x = x;  
                vertices[vertexIndex].y = y;  
                vertexIndex++;  
            }  
        }  
    
        // The last span has no point after p[num-1], so that point takes the fourth weight as
        // well.
        offset = num - 2;  
        vertices[vertexIndex].x = points[offset].x;  
        vertices[vertexIndex].y = points[offset].y;  
        vertexIndex++;  
    
        for (int j = 1; j < segments; ++j)  
        {  
            float x = splineMatrix[j][0] * points[offset - 1].x  
                + splineMatrix[j][1] * points[offset].x  
                + (splineMatrix[j][2] + splineMatrix[j][3]) * points[offset + 1].x;  
            float y = splineMatrix[j][0] * points[offset - 1].y  
                + splineMatrix[j][1] * points[offset].y  
                + (splineMatrix[j][2] + splineMatrix[j][3]) * points[offset + 1].y;  
            vertices[vertexIndex].x = x;  
            vertices[vertexIndex].y = y;  
            vertexIndex++;  
        }  
    
        vertices[vertexIndex].x =points[num - 1].x;  
        vertices[vertexIndex].y = points[num - 1].y;  
        vertexIndex++;  
	}  
   
	void Start(){  
		coeffCoord = 320; // Приведение координат к десятичным  
   
		inputPoints = new Vector3[arrPoints.Length / 2];  
		int inIndx = 0;  
		for(int i=0;i < arrPoints.Length;i+=2){ // Перевод координат из пикселей в десятичное представление  
			// Each value is doubled and divided by coeffCoord, and y is flipped against 1536, so
			// the pair (231, -50) becomes x = 462/320 ≈ 1.444 and y = (1536 + 100)/320 = 5.1125,
			// at z = -2.
			inputPoints[inIndx] = new Vector3((arrPoints[i]*2)/coeffCoord,  (1536 -arrPoints[i+ 1] * 2)/coeffCoord, -2);  
			inIndx++;  
		}		 
		// The 42 input pairs give 41 spans of 25 samples plus the closing point, 1026 vertices,
		// which is exactly how many genCatmullRomSplines writes.
		int points = (inputPoints.Length-1) * 25+ 1;  
		controlPoints = new Vector3[points];
		genCatmullRomSplines(inputPoints, inputPoints.Length, 25, controlPoints);
	}  
    
	void OnDrawGizmosSelected(){ 
	// Will draw visible line that connects points as they  
	// Are currently placed in the scene in the Unity Editor.  
		for (int i= 1; i < controlPoints.Length; i++){
			Gizmos.color = Color.yellow;  
            Gizmos.DrawLine(controlPoints[i - 1], controlPoints[i]);       
		}   
	}
	
	void Update(){
		// Will draw in-game line that connects points		
		for (int i= 1; i < controlPoints.Length; i++){  
			Debug.DrawLine(controlPoints[i-1],controlPoints[i]);  
		}   
	}       
}  
