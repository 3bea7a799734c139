// The host's demo scenes, built in code: Navigation (DreamAStar + DreamPaint), Painting (DreamPaint)
// and ARPG (click to move). A camera and the demo component with working field values; blank art.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DemoScenes
{
	/// <summary>
	/// The names are the ones Program.Start and the scene command pass to SceneManager.LoadScene.
	/// </summary>
	public static void Register () {
		SceneManager.RegisterScene ("Navigation", BuildNavigation);
		SceneManager.RegisterScene ("Painting", BuildPainting);
		SceneManager.RegisterScene ("ARPG", BuildARPG);
	}

	/// <summary>
	/// A material on the Unlit/Texture shader with no texture set, so only its name tells the
	/// materials apart (Program.Dump prints it).
	/// </summary>
	static Material Mat (string name) {
		Material m = new Material (Shader.Find ("Unlit/Texture"));
		m.name = name;
		return m;
	}

	static Camera MainCamera () {
		GameObject go = new GameObject ("Main Camera");
		// The MainCamera tag is what Camera.main looks for.
		go.tag = "MainCamera";
		return go.AddComponent<Camera> ();
	}

	/// <summary>
	/// Only field values are set here; the camera stays at the origin with no transform of its own,
	/// unlike the ARPG scene's.
	/// </summary>
	static void BuildNavigation () {
		MainCamera ();
		Navigation n = new GameObject ("Navigation").AddComponent<Navigation> ();
		n.cameraSpeed = 0.1f;
		n.cameraOffsetLength = 2;
		n.cameraOffsetHeight = 10;
		n.gridRows = 6;
		n.gridColumns = 8;
		n.gridSpace = 1;
		n.gridPenWidth = 0.05f;
		n.gridMaterial = Mat ("Grid");
		n.crossesPenWidth = 0.08f;
		n.crossesMaterial = Mat ("Cross");
		n.crossesColor = Color.red;
		n.crossesSpeed = 1;
		n.crossesStep = 0.2f;
		n.crossesZ = 0.01f;
		n.arrowsPenWidth = 0.05f;
		n.arrowsMaterial = Mat ("Arrow");
		n.arrowsMaterialCaps = Mat ("ArrowCaps");
		n.arrowsColor = Color.yellow;
		n.arrowsSpeed = 3;
		n.arrowsDistance = 0.05f;
		n.arrowsZ = 0.01f;
		n.ellipseSegments = 16;
		n.ellipsePenWidthMin = 0.05f;
		n.ellipsePenWidthMax = 0.15f;
		n.ellipseMaterial = Mat ("Dot");
		n.ellipseColor = Color.green;
		n.ellipseSpeed = 1;
		n.ellipseZ = 0.3f;
		n.pathSegments = 8;
		n.pathPenWidth = 0.1f;
		n.pathMaterial = Mat ("Path");
		n.pathMaterialCaps = Mat ("PathCaps");
		n.pathColor = Color.cyan;
		n.pathColorSecond = Color.gray;
		n.path3DMin = 0.2f;
		n.path3DMax = 0.6f;
		n.pathZ = 0.02f;
		n.pathSpace = 0.2f;
		n.defaultCost = 1;
		n.secondCost = 2;
		n.movementSpeed = 3;
		n.movementDistance = 4;
		n.buttonScale = 0.15f;
		n.spaceScale = 0.02f;
		n.textScale = 0.2f;
	}

	static void BuildPainting () {
		MainCamera ();
		Painting p = new GameObject ("Painting").AddComponent<Painting> ();
		p.cameraSpeed = 0.1f;
		p.cameraOffsetLength = 2;
		p.cameraOffsetHeight = 12;
		p.bordersLength = 8;
		p.bordersPenWidth = 0.1f;
		p.offsetZ = 0.01f;
		p.paletteColors = new Color[] { Color.white, Color.yellow, Color.red, Color.green, Color.blue, Color.cyan };
		p.colorChange = 5;
		p.lineMaterial = Mat ("Line");
		p.dashMaterial = Mat ("Dash");
		p.dotMaterial = Mat ("Dot");
		p.dashSpeed = 1;
		p.linePenWidth = 0.08f;
		p.lineMinDistance = 0.1f;
		p.ellipsePenWidth = 0.08f;
		p.ellipseMinDistance = 0.2f;
		p.rectanglePenWidth = 0.08f;
		p.rectangleMinDistance = 0.2f;
		p.pointsPenWidth = 0.3f;
		p.pointsMinDistance = 0.5f;
		p.quadraticBezierPenWidth = 0.08f;
		p.buttonScale = 0.15f;
		p.spaceScale = 0.02f;
		p.textScale = 0.2f;
	}

	// Ground and a wall; the character stands on layer 7, which its rays skip.
	static void BuildARPG () {
		Camera cam = MainCamera ();
		// The camera sits 15 up and 10 back, pitched 55° down. Its view centre meets the ground
		// near (0, 0, 0.5): the forward ray drops 15 at sin 55° ≈ 0.82 per unit, so it travels
		// about 18.3, and moves forward 18.3 × cos 55° ≈ 10.5.
		cam.transform.position = new Vector3 (0, 15, -10);
		cam.transform.rotation = Quaternion.Euler (55, 0, 0);
		GameObject ground = new GameObject ("Ground");
		ground.transform.position = new Vector3 (0, -0.5f, 0);
		// The 50 × 1 × 50 box is centred at y = −0.5, so its top face is the plane y = 0 that the
		// wall and the player stand on.
		ground.AddComponent<BoxCollider> ().size = new Vector3 (50, 1, 50);
		GameObject wall = new GameObject ("Wall");
		wall.transform.position = new Vector3 (5, 1, 0);
		// The wall is 1 × 2 × 10 centred at (5, 1, 0), so it spans x 4.5 to 5.5, y 0 to 2 and z −5
		// to 5.
		wall.AddComponent<BoxCollider> ().size = new Vector3 (1, 2, 10);
		GameObject player = new GameObject ("Player");
		player.layer = 7;
		player.AddComponent<ARPGPlayerMove> ();
		// The CharacterController is only looked up here, so it must already be on the player once
		// ARPGPlayerMove is added. Raising its centre by 1 puts the bottom of a capsule of the
		// default height 2 at the player's pivot.
		player.GetComponent<CharacterController> ().center = new Vector3 (0, 1, 0);
	}
}
