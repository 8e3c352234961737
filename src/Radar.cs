/*
 * Draws a square GUI radar that shows tagged objects as 3×3 coloured blips around a centre object.
 * Start sizes and places the radar, builds the blip textures, builds a ringed background unless a
 * texture is supplied, and picks the centre object. Each OnGUI pass draws the background, then
 * every object in each active tag group, then the centre dot last so it sits on top.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

	public enum RadarLocations {
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		Left,
		Center,
		Right,
		Custom
	}

	public enum RadarTypes {
		Textured,
		Round,
		Transparent
	}

	public RadarLocations radarLocation = RadarLocations.BottomCenter;
	private GameObject _centerObject;
	private int _radarWidth;
	private int _radarHeight;
	private Vector2 _radarCenter;

	public Vector2 radarLocationCustom;

	public RadarTypes radarType = RadarTypes.Round;
	public Color radarBackgroundA = new Color (255f, 255f, 0f);
	public Color radarBackgroundB = new Color (0f, 255f, 255f);
	public Texture2D radarTexture;

	public float radarSize = 0.2f;
	public float radarZoom = 0.6f;

	public bool radarCenterActive;
	public string radarCenterTag;
	public Color radarCenterColor = new Color (255f, 255f, 255f);
	private Texture2D _radarCenterTexture;

	public bool radarBlip1Active;
	public string radarBlip1Tag;
	public Color radarBlip1Color = new Color (0f, 0f, 255f);
	private Texture2D _radarBlip1Texture;
	
	public bool radarBlip2Active;
	public string radarBlip2Tag;
	public Color radarBlip2Color = new Color (0f, 255f, 0f);
	private Texture2D _radarBlip2Texture;
	
	public bool radarBlip3Active;
	public string radarBlip3Tag;
	public Color radarBlip3Color = new Color (255f, 0f, 0f);
	private Texture2D _radarBlip3Texture;
	
	public bool radarBlip4Active;
	public string radarBlip4Tag;
	public Color radarBlip4Color = new Color (255f, 0f, 255f);
	private Texture2D _radarBlip4Texture;

	// Use this for initialization
	void Start () {
		int iScreenWidth = Screen.width;
		// Width is a fraction of the screen width and height copies it, so the radar is square: a
		// 1000-pixel screen with radarSize 0.2 gives 200 × 200.
		_radarWidth = (int)(iScreenWidth * radarSize);
		_radarHeight = _radarWidth;
		setRadarLocation ();
		
		_radarCenterTexture = new Texture2D (3, 3, TextureFormat.RGB24, false);
		_radarBlip1Texture = new Texture2D (3, 3, TextureFormat.RGB24, false);
		_radarBlip2Texture = new Texture2D (3, 3, TextureFormat.RGB24, false);
		_radarBlip3Texture = new Texture2D (3, 3, TextureFormat.RGB24, false);
		_radarBlip4Texture = new Texture2D (3, 3, TextureFormat.RGB24, false);

		CreateBlipTexture (_radarCenterTexture, radarCenterColor);
		CreateBlipTexture (_radarBlip1Texture, radarBlip1Color);
		CreateBlipTexture (_radarBlip2Texture, radarBlip2Color);
		CreateBlipTexture (_radarBlip3Texture, radarBlip3Color);
		CreateBlipTexture (_radarBlip4Texture, radarBlip4Color);

		
		if (radarType != RadarTypes.Textured) {
			radarTexture = new Texture2D (_radarWidth, _radarHeight, TextureFormat.RGB24, false);
			CreateRoundTexture (radarTexture, radarBackgroundA, radarBackgroundB);
		}
		
		GameObject[] centerObjects = GameObject.FindGameObjectsWithTag (radarCenterTag);
		// At least one object must carry radarCenterTag, or indexing the empty array throws; only
		// the first match is used.
		_centerObject = centerObjects [0];
	}

	void OnGUI () {
		if (radarType != RadarTypes.Transparent) {
			// The rect's corner is the centre minus half the size; width and height are ints, so
			// the halves round down.
			Rect locationRadar = new Rect ((_radarCenter.x - _radarWidth/2), (_radarCenter.y - _radarHeight/2), _radarWidth, _radarHeight);
			GUI.DrawTexture (locationRadar, radarTexture);
		}
		
		if (radarBlip1Active) {
			GameObject[] goArray = GameObject.FindGameObjectsWithTag (radarBlip1Tag);
			foreach (GameObject go in goArray) {
				drawBlip(go, _radarBlip1Texture);
			}
		}
		
		if (radarBlip2Active) {
			GameObject[] goArray = GameObject.FindGameObjectsWithTag (radarBlip2Tag);
			foreach (GameObject go in goArray) {
				drawBlip(go, _radarBlip2Texture);
			}
		}
		
		if (radarBlip3Active) {
			GameObject[] goArray = GameObject.FindGameObjectsWithTag (radarBlip3Tag);
			foreach (GameObject go in goArray) {
				drawBlip(go, _radarBlip3Texture);
			}
		}
		
		if (radarBlip4Active) {
			GameObject[] goArray = GameObject.FindGameObjectsWithTag (radarBlip4Tag);
			foreach (GameObject go in goArray) {
				drawBlip(go, _radarBlip4Texture);
			}
		}
		
		if (radarCenterActive) {
			Rect locationBlip = new Rect (_radarCenter.x - 1.5f, _radarCenter.y - 1.5f, 3.0f, 3.0f);
			GUI.DrawTexture (locationBlip, _radarCenterTexture);
		}
	}
	
	void drawBlip(GameObject go, Texture2D blipTexture) {
		if (_centerObject) {
			Vector3 centerPosition = _centerObject.transform.position;
			Vector3 position = go.transform.position;
			
			float distance = Vector3.Distance (centerPosition, position);
			
			// World x maps to screen x and world z to screen y, scaled by radarZoom. At zoom 0.6,
			// an object 10 units along +x gives deltaY −6 and is drawn 6 pixels right of centre.
			// One 10 units along +z gives deltaX −6 and is drawn 6 pixels higher, since GUI y
			// grows downward.
			float deltaY = centerPosition.x - position.x;
			float deltaX = centerPosition.z - position.z;
			deltaY *= radarZoom;
			deltaX *= radarZoom;
			
			
			
			// distance is the full 3D distance, while placement uses only x and z. The cut-off
			// keeps blips one pixel inside the edge: width 200 at zoom 0.6 allows up to 99 / 0.6 =
			// 165 units.
			if (distance <= ((_radarWidth - 2) * 0.5) / radarZoom) {
				Rect locationBlip = new Rect (_radarCenter.x - deltaY - 1.5f, _radarCenter.y + deltaX - 1.5f, 3.0f, 3.0f);
				GUI.DrawTexture (locationBlip, blipTexture);
			}
		}
	}
	
	void CreateBlipTexture (Texture2D tex, Color c) {
		Color[] blipColors = new Color[9] { c, c, c, c, c, c, c, c, c};
		tex.SetPixels (blipColors, 0);
		tex.Apply ();
	}
	
	void CreateRoundTexture (Texture2D tex, Color c1, Color c2) {
		Color c = new Color (0, 0, 0);
		// Four bands split the radius: width 200 gives a band of 25 and radii 100, 75, 50 and 25.
		int COLOR_BAND_WIDTH = (_radarWidth / 2) / 4;
		
		// Clearing to black first leaves the corners outside the largest circle black.
		for (int i = 0; i < _radarWidth; ++i) {
			for (int j = 0; j < _radarWidth; ++j) {
				tex.SetPixel (i, j, c);
			}
		}
		
		// Circles are drawn largest first, so each smaller one paints over the middle of the one
		// before and rings remain. Even n uses c1 and odd n uses c2, so the outer ring is c1.
		for (int n = 4; n > 0; n--) {
			if (n % 2 == 0) {
				c = c1;
			} else {
				c = c2;
			}
			
			DrawFilledCircle (
				tex,					// texture to draw in
				_radarWidth / 2, 		// center x position
				_radarHeight / 2, 		// center y position
				n * COLOR_BAND_WIDTH, 	// radius
				c);						// color
		}
		
		tex.Apply ();
	}

	void DrawFilledCircle (Texture2D tex, int cx, int cy, int r, Color c) {
		for (int y = -r; y < r; y++) {
			// X is the half-width of the row at offset y, so each row fills its chord. With r 100,
			// X is 0 at y −100 and 100 at y 0, giving offsets −100 to 99 around the centre, which
			// fit indices 0 to 199 of a 200-pixel texture.
			int X = (int)Mathf.Sqrt (r * r - y * y);
			
			for (int x = -X; x < X; x++) {
				tex.SetPixel (y + cx, x + cy, c);
			}
		}
	}
	
	void setRadarLocation () {
		// Positions are GUI coordinates with the origin at top left, so top placements use half
		// the radar height and bottom ones use Screen.height minus it. Custom takes
		// radarLocationCustom as the centre unchanged.
		if (radarLocation == RadarLocations.TopLeft) {
			_radarCenter = new Vector2 (_radarWidth / 2, _radarHeight / 2);
		} else if (radarLocation == RadarLocations.TopCenter) {
			_radarCenter = new Vector2 (Screen.width / 2, _radarHeight / 2);
		} else if (radarLocation == RadarLocations.TopRight) {
			_radarCenter = new Vector2 (Screen.width - _radarWidth / 2, _radarHeight / 2);
		} else if (radarLocation == RadarLocations.Left) {
			_radarCenter = new Vector2 (_radarWidth / 2, Screen.height / 2);
		} else if (radarLocation == RadarLocations.Center) {
			_radarCenter = new Vector2 (Screen.width / 2, Screen.height / 2);
		} else if (radarLocation == RadarLocations.Right) {
			_radarCenter = new Vector2 (Screen.width - _radarWidth / 2, Screen.height / 2);
		} else if (radarLocation == RadarLocations.BottomLeft) {
			_radarCenter = new Vector2 (_radarWidth / 2, Screen.height - _radarHeight / 2);
		} else if (radarLocation == RadarLocations.BottomCenter) {
			_radarCenter = new Vector2 (Screen.width / 2, Screen.height - _radarHeight / 2);
		} else if (radarLocation == RadarLocations.BottomRight) {
			_radarCenter = new Vector2 (Screen.width - _radarWidth / 2, Screen.height - _radarHeight / 2);
		} else if (radarLocation == RadarLocations.Custom) {
			_radarCenter = radarLocationCustom;
		}
	}
}
