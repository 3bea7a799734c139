/*
 * Draws a grid with crosses on impassable cells and bobbing arrows on costlier cells, builds an A*
 * cost grid to match, and moves an ellipse marker between cells. Start builds every drawable and
 * the cost grid once. Update animates the crosses, arrows and ellipse each frame and handles
 * clicks. A first click on a cell plans and draws a path, split into the part reachable this move
 * and the remainder. A second click on the same cell sends the ellipse along the reachable part.
 * The camera is rebuilt every frame in orthographic or orbiting perspective mode, and OnGUI
 * buttons switch camera and path modes.
 */
using DreamAStar;
using DreamPaint;
using UnityEngine;

public class Navigation : MonoBehaviour {
	/// <summary>
	/// Cells that get secondCost in the A* grid and are marked with arrows; they are indexed as
	/// nodes[row][column].
	/// </summary>
	public DreamAStar.Cell [] secondCostCells = new DreamAStar.Cell [] {
		  new DreamAStar.Cell (1, 2)
		, new DreamAStar.Cell (1, 3)
		, new DreamAStar.Cell (1, 4)
		, new DreamAStar.Cell (1, 5)
		, new DreamAStar.Cell (2, 3)
		, new DreamAStar.Cell (2, 4)
	};

	/// <summary>
	/// Cells that get infinite cost and are marked with crosses; secondCost is assigned after, so a
	/// cell in both lists ends with secondCost.
	/// </summary>
	public DreamAStar.Cell [] impenetrableCells = new DreamAStar.Cell [] {
		  new DreamAStar.Cell (4, 3)
		, new DreamAStar.Cell (4, 4)
		, new DreamAStar.Cell (4, 5)
	};

	public float cameraSpeed;
	public float cameraOffsetLength;
	public float cameraOffsetHeight;

	public int gridRows;
	public int gridColumns;
	public float gridSpace;
	public float gridPenWidth;
	public Material gridMaterial;

	public float crossesPenWidth;
	public Material crossesMaterial;
	public Color crossesColor;
	public float crossesSpeed;
	public float crossesStep;
	public float crossesZ;

	public float arrowsPenWidth;
	public Material arrowsMaterial;
	public Material arrowsMaterialCaps;
	public Color arrowsColor;
	public float arrowsSpeed;
	public float arrowsDistance;
	public float arrowsZ;

	public int ellipseSegments;
	public float ellipsePenWidthMin;
	public float ellipsePenWidthMax;
	public Material ellipseMaterial;
	public Color ellipseColor;
	public float ellipseSpeed;
	public float ellipseZ;

	public int pathSegments;
	public float pathPenWidth;
	public Material pathMaterial;
	public Material pathMaterialCaps;
	public Color pathColor;
	public Color pathColorSecond;
	public float path3DMin;
	public float path3DMax;
	public float pathZ;
	public float pathSpace;

	public float defaultCost;
	public float secondCost;

	/// <summary>
	/// Only sets where the ellipse first appears; each later path starts from the cell under the
	/// ellipse's current position.
	/// </summary>
	public DreamAStar.Cell movementStart = new DreamAStar.Cell (0, 0);
	public float movementSpeed;
	public float movementDistance;

	public float buttonScale;
	public float spaceScale;
	public float textScale;

	private const float sqrt2 = 1.4142135f;

	private Lines grid;
	private Bounds gridBounds;
	/// <summary>
	/// Larger half-extent times sqrt2, so a square bound is measured to its corner; for example,
	/// extents 5 and 3 give about 7.07.
	/// </summary>
	private float gridBoundsLength;
	/// <summary>
	/// Depth in front of the grid that the camera must keep in view: ellipse lift plus the highest
	/// 3D path point plus the pen width.
	/// </summary>
	private float gridHeight;

	private Lines crosses;

	private Lines arrows;
	private float arrOffsetX;
	private float arrOffsetY;
	/// <summary>
	/// Random phase for each arrow segment, indexed [shape][segment], allocated on the first
	/// Update.
	/// </summary>
	private float [] [] arrowsOffsets;

	private Points ellipse;
	private int ellipseSegment;
	/// <summary>
	/// Width of the ellipse segment being animated, kept between ellipsePenWidthMin and
	/// ellipsePenWidthMax.
	/// </summary>
	private float inflating;
	private bool ellipseInflating;
	private Transform ellipseTransform;
	private bool ellipseIsMoving;
	private Vector3 [] ellipsePath;

	private Line path;
	/// <summary>
	/// Target cell of the drawn path; a repeat click on it while pathIsRight is true starts
	/// movement instead of replanning.
	/// </summary>
	private DreamAStar.Cell pathCell;
	private bool pathIsRight;
	private bool pathIs3D;

	private DreamAStar.Grid aStarGrid;
	/// <summary>
	/// movement is the index of the next ellipsePath point; movementMax is written by
	/// aStarGrid.Path and splits the path into reachable and remaining parts.
	/// </summary>
	private int movement;
	private int movementMax;

	private Camera cam;
	private bool camIs2D;
	private string buttonCamText;
	private string buttonPathText;

	/// <summary>
	/// Steps transform toward positions[current] + offset by speed * deltaTime, snapping and
	/// advancing current on arrival; returns false once current passes to (or drops below from when
	/// moving down), true while moving.
	/// </summary>
	private bool Move (ref Transform transform, ref int current, int from, int to, float speed, float accuracy, Vector3 [] positions, Vector3 offset) {
		// Equal from and to count as the downward direction.
		bool right = to - from > 0;

		// Pulls current back to from if it lies before the range in the chosen direction.
		if (right) {
			if (current < from) {
				current = from;
			}
		} else {
			if (current > from) {
				current = from;
			}
		}

		Vector3 target = positions [current] + offset;
		Vector3 main = target - transform.position;

		float main_magnitude = main.magnitude;
		main.Normalize ();

		Vector3 delta = main * speed * Time.deltaTime;
		float delta_magnitude = delta.magnitude;

		// Snaps when this step would reach or pass the target, so the marker never overshoots;
		// e.g. distance 0.05 with speed 5 and deltaTime 0.02 (step 0.1) snaps.
		if (main_magnitude - delta_magnitude > 0) {
			transform.position += delta;
		} else {
			transform.position = target;

			if (right) {
				current++;
				if (current > to) {
					return false;
				}
			} else {
				current--;
				if (current < from) {
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Fits a perspective camera to a circle of radius lenght around position. angle1 and angle2
	/// are angles from the vertical to its near edge on the plane and its far edge height above it,
	/// and their difference becomes the field of view.
	/// </summary>
	private void SetCamera3D (Camera camera, Vector3 position, float lenght, float height, Vector3 offset) {
		camera.transform.position = position + new Vector3 (lenght, lenght, 0.0f) + offset;
		camera.orthographic = false;

		// Camera projected onto the plane, used for the horizontal distance d to the circle
		// centre.
		Vector3 cameraPositionProject = new Vector3 (camera.transform.position.x, camera.transform.position.y, position.z);

		Vector3 projectBorderIntoCamera = position - cameraPositionProject;
		float projectMagnitude = projectBorderIntoCamera.magnitude;
		float cameraOffsetMagnitude = Mathf.Abs (offset.z);
		float heightOffset = cameraOffsetMagnitude - height;
		float radiusMagnitudeOffset = projectMagnitude - lenght;
		float angle1 = Mathf.Atan (radiusMagnitudeOffset / cameraOffsetMagnitude);
		float angle2 = Mathf.Atan ((projectMagnitude + lenght) / heightOffset);
		float angleGeneral = angle2 - angle1;
		float angleFieldOfView = angleGeneral / 2;
		float angleBorder = Mathf.Atan (radiusMagnitudeOffset / heightOffset);

		// Unity's fieldOfView is vertical, so on portrait screens the angle is divided by aspect
		// to fit the narrower width.
		camera.fieldOfView = camera.aspect >= 1 ? angleGeneral * Mathf.Rad2Deg : angleGeneral * Mathf.Rad2Deg / camera.aspect;
		// Aims at the mid angle of the span; Vector3.back is up because drawables sit at negative
		// z, toward the camera.
		camera.transform.LookAt (cameraPositionProject + projectBorderIntoCamera.normalized * (cameraOffsetMagnitude * Mathf.Tan (angle1 + angleFieldOfView)), Vector3.back);

		camera.nearClipPlane = Mathf.Cos (angleFieldOfView - (angleBorder - angle1)) * (heightOffset / Mathf.Cos (angleBorder));
		camera.farClipPlane = cameraOffsetMagnitude / Mathf.Cos (angle2) * Mathf.Cos (angleFieldOfView);
	}

	/// <summary>
	/// Places an orthographic camera height + offset.y in front of position. Near offset.y and far
	/// height + 2*offset.y cover the slab from height in front of the plane to offset.y behind it.
	/// </summary>
	private void SetCamera2D (Camera camera, Vector3 position, float lenght, float height, Vector2 offset) {
		camera.transform.position = position - new Vector3 (0.0f, 0.0f, height + offset.y);
		camera.orthographic = true;
		// Half-size is lenght plus margin offset.x, divided by aspect on portrait screens so the
		// width still fits.
		camera.orthographicSize = camera.aspect >= 1 ? lenght + offset.x : (lenght + offset.x) / camera.aspect;
		camera.nearClipPlane = offset.y;
		camera.farClipPlane = height + 2.0f * offset.y;
		camera.transform.rotation = Quaternion.Euler (0, 0, 180);
	}

    void Start () {
		cam = Camera.main;

		Lines.Create_Game (ref this.grid, "Grid");
		this.grid.Positions_Grid (0, Vector3.zero, this.gridSpace * this.gridColumns, this.gridSpace * this.gridRows, this.gridRows, this.gridColumns);
		this.grid.Change_Width (0, this.gridPenWidth);
		this.grid.Change_Color (0, Color.white);
		this.grid.Apply_Material (this.gridMaterial);
		this.grid.Draw_Game ();
		// Collider lets the raycast in Update hit the grid, which is accepted only when the
		// collider is named "Grid".
		this.grid.Get_GameObject_Game_Canvas ().AddComponent (typeof (BoxCollider));
		this.gridBounds = this.grid.Get_MeshFilter_Game ().mesh.bounds;
		this.gridBoundsLength = Mathf.Max (this.gridBounds.extents.x, this.gridBounds.extents.y) * sqrt2;
		this.gridHeight = this.ellipseZ + this.path3DMax + this.pathPenWidth;

		// Insets each cross by half the grid pen plus sqrt2 times half the cross pen; e.g. space 1
		// and both pens 0.1 give offset 0.1207 and cross size 0.7586.
		float offset = (this.gridPenWidth + sqrt2 * this.crossesPenWidth) / 2;

		Lines.Create_Game (ref this.crosses, "Crosses");
		this.crosses.Apply_Material (this.crossesMaterial);
		for (int i = 0; i < this.impenetrableCells.Length; i++) {
			this.crosses.Positions_Cross (i, DreamAStar.Cell.ToVector2 (this.impenetrableCells [i], Vector3.zero, this.gridSpace, true), gridSpace - 2 * offset);
			this.crosses.Change_Width (i, this.crossesPenWidth);
			this.crosses.Change_Color (i, this.crossesColor);
			this.crosses.Change_UV (i, this.crossesStep, false);
			this.crosses.Change_Offset (i, Vector2.one * offset);
		}
		this.crosses.Draw_Game ();
		// Negative z lifts crosses toward the camera, in front of the grid.
		this.crosses.Get_GameObject_Game_Canvas ().transform.position = new Vector3 (0, 0, -this.crossesZ);


		// Arrows take the middle third of a cell horizontally; the vertical inset leaves room for
		// the arrowsDistance bob applied in Update.
		this.arrOffsetX = (this.gridSpace - this.gridPenWidth) / 3;
		this.arrOffsetY = this.gridPenWidth / 2 + this.arrowsPenWidth + this.arrowsDistance;

		// Not drawn here; Update redraws arrows every frame after moving their segments.
		Lines.Create_Game (ref this.arrows, "Arrows");
		this.arrows.Apply_Material (this.arrowsMaterial);
		this.arrows.Apply_Material_Caps (this.arrowsMaterialCaps);
		for (int i = 0; i < this.secondCostCells.Length; i++) {
			this.arrows.Positions_Parallel (i, DreamAStar.Cell.ToVector2 (this.secondCostCells [i], Vector3.zero, this.gridSpace, true), gridSpace - 2 * this.arrOffsetX, gridSpace - 2 * this.arrOffsetY);
			this.arrows.Change_Width (i, this.arrowsPenWidth);
			this.arrows.Change_Color (i, this.arrowsColor);
			this.arrows.Change_Caps (i, Cap.Left, Cap.Right);
			this.arrows.Change_Offset (i, new Vector2 (this.arrOffsetX, this.arrOffsetY));
		}
		this.arrows.Get_GameObject_Game_Canvas ().transform.position = new Vector3 (0, 0, -this.arrowsZ);


		// Cell interior size between grid lines, used as the ellipse size.
		float length = gridSpace - gridPenWidth;

		Points.Create_Game (ref this.ellipse, "Ellipse");
		this.ellipse.Positions_Ellipse (0, Vector2.one * -length / 2, length, this.ellipseSegments);
		this.ellipse.Apply_Material_NotTexture (this.ellipseMaterial);
		this.ellipse.Change_Width (0, this.ellipsePenWidthMax);
		this.ellipse.Change_Color (0, this.ellipseColor);

		Vector3 ellipsePosition = DreamAStar.Cell.ToVector2 (this.movementStart, Vector3.zero, this.gridSpace);
		ellipsePosition.z = -ellipseZ;

		this.ellipseTransform = this.ellipse.Get_GameObject_Game_Canvas ().transform;
		this.ellipseTransform.position = ellipsePosition;


		Line.Create_Game (ref this.path, "Path");
		this.path.Apply_Material (this.pathMaterial);
		this.path.Apply_Material_Caps (this.pathMaterialCaps);

		this.path.Change_Color (0, this.pathColor);
		this.path.Change_Width (0, this.pathPenWidth);
		this.path.Change_Joins (0, false, 0, true, false, this.pathPenWidth, 0.01f, 0.0001f);
		this.path.Change_UV (0, float.PositiveInfinity, false);

		this.path.Change_Color (1, this.pathColorSecond);
		this.path.Change_Width (1, this.pathPenWidth);
		this.path.Change_Joins (1, false, 0, true, false, this.pathPenWidth, 0.01f, 0.0001f);
		this.path.Change_UV (1, float.PositiveInfinity, false);

		this.path.Get_GameObject_Game_Canvas ().transform.position = new Vector3 (0, 0, -this.pathZ);


		// Costs are filled as default, then impassable, then second cost; the order decides which
		// wins on overlap.
		this.aStarGrid = new DreamAStar.Grid (this.gridRows, this.gridColumns);
		Node [] [] aStarGridNodes = this.aStarGrid.nodes;

		for (int row = 0; row < this.gridRows; row++) {
			for (int column = 0; column < this.gridColumns; column++) {
				aStarGridNodes [row] [column].cost = this.defaultCost;
			}
		}

		for (int i = 0; i < this.impenetrableCells.Length; i++) {
			DreamAStar.Cell impenetrableCell = this.impenetrableCells [i];
			aStarGridNodes [impenetrableCell.row] [impenetrableCell.column].cost = float.PositiveInfinity;
		}

		for (int i = 0; i < this.secondCostCells.Length; i++) {
			DreamAStar.Cell secondCostCell = this.secondCostCells [i];
			aStarGridNodes [secondCostCell.row] [secondCostCell.column].cost = this.secondCost;
		}


		// Update keeps adding to this material's texture offset, so it starts from zero here.
		this.crossesMaterial.mainTextureOffset = Vector2.zero;

		this.buttonCamText = "Camera 2D";
		this.buttonPathText = "Path 3D";
	}

    void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}

		bool click = false;
		Vector3 clickPosition = new Vector3 ();

		// Clicks are ignored while the ellipse is moving.
		if (!this.ellipseIsMoving && Input.GetMouseButtonUp (0)) {
			click = true;
			clickPosition = Input.mousePosition;
		}


		this.crossesMaterial.mainTextureOffset += new Vector2 (this.crossesSpeed * Time.deltaTime, 0);

		// Sized lazily from the arrow shape count; each shape's segment phases are randomised
		// once, on the first pass.
		if (this.arrowsOffsets == null) {
			this.arrowsOffsets = new float [this.arrows.Get_Shapes ()] [];
		}

		for (int i = 0; i < this.arrows.Get_Shapes (); i++) {
			bool first = false;

			if (this.arrowsOffsets [i] == null) {
				this.arrowsOffsets [i] = new float [this.arrows.Get_Segments (i)];
				first = true;
			}

			for (int j = 0; j < this.arrows.Get_Segments (i); j++) {
				if (first) {
					this.arrowsOffsets [i] [j] = Random.Range (0, 2 * Mathf.PI);
				}

				// Each segment bobs vertically around its base offset with amplitude
				// arrowsDistance; random phases keep segments out of step.
				this.arrows.Change_Offset_Segments (i, j, new Vector2 (this.arrOffsetX, this.arrOffsetY) + Vector2.up * this.arrowsDistance * Mathf.Sin (this.arrowsOffsets [i] [j] + this.arrowsSpeed * Time.time));
			}
		}

		this.arrows.Draw_Game ();

		// Animates one ellipse segment at a time. An inflating pass grows each segment from min to
		// max width, then a deflating pass shrinks each back, and the passes alternate after the
		// last segment.
		if (this.ellipseInflating) {
			this.inflating += this.ellipseSpeed * Time.deltaTime;

			if (this.inflating >= this.ellipsePenWidthMax) {
				this.ellipse.Change_Width_Positions (0, this.ellipseSegment, this.ellipsePenWidthMax);
				this.ellipseSegment++;
				this.inflating = this.ellipsePenWidthMin;

				if (this.ellipseSegment == this.ellipse.Get_Segments (0)) {
					this.ellipseSegment = 0;
					this.ellipseInflating = false;
					this.inflating = this.ellipsePenWidthMax;
				}
			} else {
				this.ellipse.Change_Width_Positions (0, this.ellipseSegment, this.inflating);
			}
		} else {
			this.inflating -= this.ellipseSpeed * Time.deltaTime;

			if (this.inflating <= this.ellipsePenWidthMin) {
				this.ellipse.Change_Width_Positions (0, this.ellipseSegment, this.ellipsePenWidthMin);
				this.ellipseSegment++;
				this.inflating = this.ellipsePenWidthMax;

				if (this.ellipseSegment == this.ellipseSegments) {
					this.ellipseSegment = 0;
					this.ellipseInflating = true;
					this.inflating = this.ellipsePenWidthMin;
				}
			} else {
				this.ellipse.Change_Width_Positions (0, this.ellipseSegment, this.inflating);
			}
		}

		this.ellipse.Draw_Game ();


		if (click) {
			Ray ray = this.cam.ScreenPointToRay (clickPosition);
			RaycastHit hit;

			if (Physics.Raycast (ray, out hit, this.cam.farClipPlane) && hit.collider.name == "Grid") {
				DreamAStar.Cell cell = DreamAStar.Cell.ToCell (hit.point, Vector3.zero, this.gridSpace);

				// Plans a new path unless the click repeats the target of a still-valid path,
				// which confirms movement.
				if (cell != this.pathCell || !this.pathIsRight) {
					// Start cell is taken from the ellipse's world position, so paths chain from
					// wherever it stopped.
					Vector2 [] positions = DreamAStar.Cell.ToVector2 (this.aStarGrid.Path (ref this.movementMax, DreamAStar.Cell.ToCell (this.ellipseTransform.position, Vector3.zero, this.gridSpace), cell, true, true, this.movementDistance), Vector3.zero, this.gridSpace);

					// No path, or a one-point path (target is the start), clears the drawing.
					if (positions != null && positions.Length != 1) {
						this.pathIsRight = true;
						this.pathCell = cell;

						// Both parts share point movementMax; e.g. 6 points with movementMax 3
						// give path indices 0–3 and second indices 3–5.
						Vector3 [] path = new Vector3 [this.movementMax + 1];

						Vector3 [] second = new Vector3 [positions.Length - this.movementMax];

						for (int i = 0; i < path.Length; i++) {
							path [i] = positions [i];
							// In 3D mode inner points get random depth; the start keeps the
							// ellipse's z, and second begins at path's last z so the lines join.
							if (this.pathIs3D) {
								if (i == 0) {
									path [i].z = this.ellipseTransform.position.z;
								} else {
									path [i].z = Random.Range (-this.path3DMin, -this.path3DMax);
								}
							}
						}

						for (int i = 0; i < second.Length; i++) {
							second [i] = positions [i + this.movementMax];
							if (this.pathIs3D) {
								if (i == 0) {
									second [i].z = path [path.Length - 1].z;
								} else {
									second [i].z = Random.Range (-this.path3DMin, -this.path3DMax);
								}
							}
						}

						// Outer ends are pulled inward by half the pen width for the caps; where
						// the lines meet, each end moves in by half pathSpace, leaving a gap of
						// pathSpace.
						path [0] += (path [1] - path [0]).normalized * this.pathPenWidth / 2;
						// A second part shorter than 2 points means the whole path is reachable
						// this move.
						if (second.Length < 2) {
							path [path.Length - 1] += (path [path.Length - 2] - path [path.Length - 1]).normalized * this.pathPenWidth / 2;
						} else {
							path [path.Length - 1] += (path [path.Length - 2] - path [path.Length - 1]).normalized * this.pathSpace / 2;
							second [0] += (second [1] - second [0]).normalized * this.pathSpace / 2;
							second [second.Length - 1] += (second [second.Length - 2] - second [second.Length - 1]).normalized * this.pathPenWidth / 2;
						}


						if (second.Length < 2) {
							if (path.Length > 2) {
								// Curved with pathSegments per span when there are more than two
								// points, straight otherwise.
								this.path.Positions_CatmullRom (0, path, (path.Length - 1) * pathSegments, true);
							} else {
								this.path.Positions (0, path);
							}
							this.path.Change_Caps (0, Cap.Right, Cap.Left);

							// Clears a second line left from an earlier path.
							if (this.path.Get_Real ().Length > 1) {
								this.path.Positions_Clear (1);
							}

							this.path.Draw_Game ();
						} else {
							if (path.Length > 2) {
								this.path.Positions_CatmullRom (0, path, (path.Length - 1) * pathSegments, true);
							} else {
								this.path.Positions (0, path);
							}
							this.path.Change_Caps (0, Cap.Right, Cap.None);


							if (second.Length > 2) {
								this.path.Positions_CatmullRom (1, second, (second.Length - 1) * pathSegments, true);
							} else {
								this.path.Positions (1, second);
							}
							this.path.Change_Caps (1, Cap.None, Cap.Left);

							this.path.Draw_Game ();
						}
					} else {
						this.pathIsRight = false;

						this.path.Positions_Clear ();
						this.path.Draw_Game ();
					}
				} else {
					this.pathIsRight = false;

					this.ellipseIsMoving = true;
					this.ellipsePath = this.path.Get_Real (0);

					// Pushes the last rendered point back out by the half width trimmed earlier,
					// so the ellipse stops on the cell centre.
					float penWidth = this.path.Get_Real ().Length == 2 && this.path.Get_Real (1).Length != 0 ? this.pathSpace : this.pathPenWidth;
					this.ellipsePath [this.ellipsePath.Length - 1] += (this.ellipsePath [this.ellipsePath.Length - 1] - this.ellipsePath [this.ellipsePath.Length - 2]).normalized * penWidth / 2;

					// Index 0 sits at the ellipse's own cell, so movement starts at point 1.
					this.movement = 1;
				}
			}
		}

		if (this.ellipseIsMoving) {
			// The offset keeps the ellipse ellipseZ in front of the path points, including their
			// random depths in 3D mode; a false return ends the move and re-enables clicks.
			this.ellipseIsMoving = Move (ref this.ellipseTransform, ref this.movement, 0, this.ellipsePath.Length - 1, this.movementSpeed, 0.1f, this.ellipsePath, Vector3.back * this.ellipseZ);
		}

		if (this.camIs2D) {
			this.SetCamera2D (this.cam, this.gridBounds.center, this.gridBoundsLength / sqrt2, this.gridHeight, new Vector2 (1, 0.1f));
		} else {
			// Adding gridBoundsLength back inside SetCamera3D makes the camera orbit the grid
			// centre at radius cameraOffsetLength + gridBoundsLength.
			this.SetCamera3D (this.cam, this.gridBounds.center, this.gridBoundsLength, this.gridHeight, new Vector3 ((this.cameraOffsetLength + this.gridBoundsLength) * Mathf.Sin (Time.time * this.cameraSpeed) - this.gridBoundsLength, (this.cameraOffsetLength + this.gridBoundsLength) * Mathf.Cos (Time.time * this.cameraSpeed) - this.gridBoundsLength, -this.cameraOffsetHeight));
		}
	}

	void OnGUI () {
		// Buttons scale with the longer screen side.
		float screen = this.cam.aspect >= 1 ? Screen.width : Screen.height;
		float buttonSize = screen * this.buttonScale;
		float indentSize = screen * this.spaceScale;

		GUI.skin.button.fontSize = Mathf.CeilToInt (buttonSize * this.textScale);
		// Camera toggle at the top right; buttons are half as tall as they are wide.
		if (GUI.Button (new Rect (Screen.width - buttonSize - indentSize, indentSize, buttonSize, buttonSize / 2), this.buttonCamText)) {
			if (this.camIs2D) {
				this.camIs2D = false;
				this.buttonCamText = "Camera 2D";
			} else {
				this.camIs2D = true;
				this.buttonCamText = "Camera 3D";
			}
		}

		// The path-mode toggle at the bottom centre clears pathIsRight, so the next click redraws
		// the path instead of starting movement.
		if (GUI.Button (new Rect ((Screen.width - buttonSize) / 2, Screen.height - buttonSize / 2 - indentSize, buttonSize, buttonSize / 2), this.buttonPathText)) {
			if (this.pathIs3D) {
				this.pathIs3D = false;
				this.buttonPathText = "Path 3D";
				this.pathIsRight = false;
			} else {
				this.pathIs3D = true;
				this.buttonPathText = "Path 2D";
				this.pathIsRight = false;
			}
		}
	}
}
