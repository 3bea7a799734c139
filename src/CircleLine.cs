/*
 * Builds a ring-shaped line at start through the DreamPaint Line API and places its canvas object
 * under this object. It then lays this object flat under parent, offset by half the length on x
 * and z. Each frame it scrolls the glow material's texture so the dashes appear to move.
 */
using UnityEngine;
using DreamPaint;

public class CircleLine : MonoBehaviour {
	public Material matGlowLine;
	public float dashSpeed;
	public Color lineColor;
	public float length;
	public int segments;
	public float width;
	public Transform parent;

	Line line;
	
	void Start() {
		// Create Empty Game Object
		Line.Create_Game (ref line, "Line Circle");
		// Apply material Game
		line.Apply_Material(matGlowLine);
		// Setting
		line.Change_Calculations (true, true);

		line.Positions_Ellipse(1, transform.position, length, segments);
		line.Change_Color(1, lineColor);
		
		line.Change_Width(1, width);
		
		line.Change_Joins (1,
		                    true,
		                    0,
		                    false,
		                    true,
		                    2f,
		                    0.1f,
		                    0.001f
		                    );
		
		// Draw Game
		line.Draw_Game();
		line.Get_GameObject_Game_Canvas().gameObject.transform.SetParent(transform, false);

		// Get GameObject then change position to new parent
		line.Get_GameObject_Game_Canvas ().gameObject.transform.localPosition = Vector3.zero;
		transform.localEulerAngles = new Vector3 (90, 0, 0);
		transform.SetParent(parent, false);
		
		// Centres the ring on the parent; for example, a length of 4 gives a local position of
		// (-2, 0.25, -2).
		transform.localPosition = new Vector3 (-length / 2, 0.25f, -length / 2);
	}

	void Update () {
		// This changes the material itself, so every renderer using it scrolls too. With a
		// dashSpeed of 2, the offset moves 1 unit per second.
		matGlowLine.mainTextureOffset	+= new Vector2(dashSpeed / 2 * Time.deltaTime, 0.0f);
	}

}
