/*
 * Runs an interactive drawing canvas. Inside a bordered square, the user drags the mouse to draw
 * freehand lines, ellipses and rectangles, or drags five points that shape a quadratic Bezier
 * curve; all of these are rendered through DreamPaint Line and Points objects. Start builds the
 * border, its box collider and every drawing object. Each frame, Update raycasts the mouse against
 * the border and point colliders, grows the shape in progress while the button is held, and on
 * release or on leaving the canvas prepares the next shape index. Each committed shape moves
 * layerZ further toward negative z so later shapes stack nearer the camera, and the camera is
 * refitted to that depth every frame. OnGUI switches the camera, primitive and effect, clears
 * everything and starts new curves.
 */
using System.Collections.Generic;
using UnityEngine;

public class Painting : MonoBehaviour
{
    private enum Primitive { pLine, pEllipse, pRectangle, pQuadratic_Bezier }
    private enum Effect { None, Dash, Blur }

    /// <summary>
    /// Ratio of a square's half-diagonal to its half-side. It turns the border's half-size into the
    /// radius of its enclosing circle, and back again.
    /// </summary>
    private const float sqrt2 = 1.4142135F;

    // BEGIN Editor variables

    // Settings

    public float    cameraSpeed;

    public float    cameraOffsetLength;
    public float    cameraOffsetHeight;

    public float    bordersLength;
    public float    bordersPenWidth;

    public float    offsetZ;

    public Color[]  paletteColors;
    /// <summary>
    /// Number of line points drawn in one colour before a new random palette colour is picked.
    /// </summary>
    public int      colorChange;

    public Material lineMaterial;
    public Material dashMaterial;
    public Material dotMaterial;

    /// <summary>
    /// Texture scroll rate for the dash material: Dash scrolls at twice this rate per second and
    /// Blur at half of it.
    /// </summary>
    public float    dashSpeed;

    public float    linePenWidth;
    public float    lineMinDistance;

    public float    ellipsePenWidth;
    public float    ellipseMinDistance;

    public float    rectanglePenWidth;
    public float    rectangleMinDistance;

    public float    pointsPenWidth;
    public float    pointsMinDistance;

    public float    quadraticBezierPenWidth;

    public float    buttonScale;
    public float    spaceScale;
    public float    textScale;

    // END Editor variables

    private DreamPaint.Line border;

    /// <summary>
    /// bordersBounds are the border mesh bounds used to centre the camera; bordersColliderBounds
    /// are the shrunken collider bounds that every shape and dragged point must stay inside.
    /// </summary>
    private Bounds  bordersBounds;
    private Bounds  bordersColliderBounds;

    /// <summary>
    /// Radius of the circle that encloses the border square: its largest half-extent times sqrt2.
    /// </summary>
    private float   bordersBoundsLength;

    /// <summary>
    /// Depth for the next shape. It starts at -offsetZ and drops by offsetZ for each added line
    /// point and each committed shape, so later strokes sit nearer the camera, which is on the
    /// negative-z side.
    /// </summary>
    private float   layerZ;

    private DreamPaint.Line line;
    /// <summary>
    /// Points of the stroke in progress; the array is empty when no stroke is open.
    /// </summary>
    private Vector3[] linePositions;
    private Color   lineColor;
    /// <summary>
    /// lineShape, ellipseShape and rectangleShape index the shape being drawn inside each
    /// DreamPaint object. On commit the index is advanced and the new index is styled at once, so
    /// the next stroke starts already configured.
    /// </summary>
    private int     lineShape;

    private DreamPaint.Line ellipse;
    /// <summary>
    /// Anchor set on press. While it is null, drag frames are ignored; rectanglePosition follows
    /// the same rule.
    /// </summary>
    private Vector3? ellipsePosition;
    private int ellipseShape;

    private DreamPaint.Line rectangle;
    private Vector3? rectanglePosition;
    private int rectangleShape;

    private DreamPaint.Points points;
    private MeshCollider pointsMeshColider;
    private Vector3[] pointsPositions;
    /// <summary>
    /// Index of the grabbed point, or null when no point is held.
    /// </summary>
    private int? pointsNumber;

    private DreamPaint.Line quadraticBezier;
    /// <summary>
    /// -1 means no curve exists yet; the New button raises it before the first curve is built.
    /// </summary>
    private int quadraticBezierShape;

    private Camera cam;
    private bool camIs2D;

    private string buttonCamText;
    private string buttonPrimitiveText;
    private string buttonEffectText;

    private Primitive primitive;
    private Effect effect;

    /// <summary>
    /// True only when all four corners of the axis-aligned rectangle starting at (posX, posY) with
    /// the given width and height lie inside bounds. The corners are Vector2 values, so they are
    /// tested at z = 0.
    /// </summary>
    private bool BoundsContainsRect(Bounds bounds, float posX, float posY, float width, float height)
    {
        if (!bounds.Contains(new Vector2(posX, posY)))
            return false;

        if (!bounds.Contains(new Vector2(posX + width, posY)))
            return false;

        if (!bounds.Contains(new Vector2(posX + width, posY + height)))
            return false;

        if (!bounds.Contains(new Vector2(posX, posY + height)))
            return false;

        return true;
    }

    /// <summary>
    /// Places a perspective camera at position + (lenght, lenght, 0) + offset, then aims it and
    /// sets the field of view and clip planes so that the circle of radius lenght around position,
    /// seen from |offset.z| away, just fits. Update passes offset x and y as orbit coordinates
    /// minus lenght, so the added lenght cancels out and the camera circles the centre.
    /// </summary>
    private void SetCamera3D(Camera camera, Vector3 position, float lenght, float height, Vector3 offset)
    {
        camera.transform.position = position + new Vector3(lenght, lenght, 0) + offset;
        camera.orthographic = false;

        // The camera's foot point, projected onto the drawing's base plane.
        Vector3 cameraPositionProject = new Vector3(camera.transform.position.x, camera.transform.position.y, position.z);

        Vector3 projectBorderIntoCamera = position - cameraPositionProject;
        float projectMagnitude = projectBorderIntoCamera.magnitude;

        float cameraOffsetMagnitude = Mathf.Abs(offset.z);
        // heightOffset is the distance from the camera to the nearest drawn layer, because height
        // is the depth of the layer stack.
        float heightOffset = cameraOffsetMagnitude - height;
        float radiusMagnitudeOffset = projectMagnitude - lenght;

        // angle1 is the angle from the camera's axis down to the near edge of the circle, and
        // angle2 the angle to its far edge at the top layer; their difference is the view angle
        // the camera needs.
        float angle1 = Mathf.Atan(radiusMagnitudeOffset / cameraOffsetMagnitude);
        float angle2 = Mathf.Atan((projectMagnitude + lenght) / heightOffset);

        float angleGeneral = angle2 - angle1;
        float angleFieldOfView = angleGeneral / 2;

        float angleBorder = Mathf.Atan(radiusMagnitudeOffset / heightOffset);

        // Unity's fieldOfView is vertical, so in portrait the angle is divided by the aspect ratio
        // to keep the circle's width in view.
        camera.fieldOfView = camera.aspect >= 1 ? angleGeneral * Mathf.Rad2Deg : angleGeneral * Mathf.Rad2Deg / camera.aspect;

        // Aims along the bisector of the two edge angles. It looks at the point
        // |offset.z|*tan(angle1 + half angle) from the foot point toward the centre, with
        // Vector3.back as world up.
        camera.transform.LookAt(cameraPositionProject + projectBorderIntoCamera.normalized * (cameraOffsetMagnitude * Mathf.Tan(angle1 + angleFieldOfView)), Vector3.back);
        // The near plane is the distance along the view axis to the near edge of the top layer;
        // the far plane is the distance to the far edge on the base plane.
        camera.nearClipPlane = Mathf.Cos(angleFieldOfView - (angleBorder - angle1)) * (heightOffset / Mathf.Cos(angleBorder));
        camera.farClipPlane = cameraOffsetMagnitude / Mathf.Cos(angle2) * Mathf.Cos(angleFieldOfView);
    }

    /// <summary>
    /// Sets an orthographic camera straight over the canvas: it sits height + offset.y from
    /// position on the -z side. Its half-size covers lenght plus an offset.x margin, divided by the
    /// aspect ratio in portrait so the width fits; for example, lenght 5, offset.x 1 and aspect 0.5
    /// give size 12. The clip planes bracket the layer stack with offset.y to spare, and the view
    /// is rolled 180 degrees about z.
    /// </summary>
    private void SetCamera2D(Camera camera, Vector3 position, float lenght, float height, Vector2 offset)
    {
        camera.transform.position = position - new Vector3(0, 0, height + offset.y);
        camera.orthographic = true;
        camera.orthographicSize = camera.aspect >= 1 ? lenght + offset.x : (lenght + offset.x) / camera.aspect;
        camera.nearClipPlane = offset.y;
        camera.farClipPlane = height + 2 * offset.y;
        camera.transform.rotation = Quaternion.Euler(0, 0, 180);
    }

    private void Start()
    {
        cam = Camera.main;

        #region Corners

        // The border is shape 0 of its own line object: a square of side bordersLength at the
        // origin.
        DreamPaint.Line.Create_Game(ref border, "Border");

        border.Positions_Rectangle(0, Vector3.zero, bordersLength);

        border.Change_Joins(0, false, 100, false, true, bordersPenWidth, 0.1F, 0.001F);
        border.Change_Width(0, bordersPenWidth);
        border.Change_Color(0, Color.white);
        border.Apply_Material(lineMaterial);

        border.Draw_Game();

        BoxCollider borderBoxCollider = (BoxCollider)border.Get_GameObject_Game_Canvas().AddComponent(typeof(BoxCollider));

        // Shrinks the collider by the pen width on each side, so clicks and shape bounds are
        // confined to the inside of the stroke.
        borderBoxCollider.size -= new Vector3(2 * bordersPenWidth, 2 * bordersPenWidth, 0);

        #endregion

        #region Lines

        DreamPaint.Line.Create_Game(ref line, "Line");

        line.Apply_Material(lineMaterial);
        line.Change_Width(0, linePenWidth);

        linePositions = new Vector3[0];

        #endregion

        #region Primitives

        DreamPaint.Line.Create_Game(ref ellipse, "Ellipse");

        ellipse.Apply_Material(lineMaterial);
        ellipse.Change_Width(0, ellipsePenWidth);
        // The int overload of Random.Range excludes its upper bound, so shape colours come from
        // palette indices 2 through Length-2, leaving 0 and 1 for the points. Example: 6 colours
        // gives index 2, 3 or 4.
        ellipse.Change_Color(0, paletteColors[Random.Range(2, paletteColors.Length - 1)]);
        ellipse.Change_Joins(0, true, 0, false, true, ellipsePenWidth, 0.1F, 0.001F);
        ellipse.Change_UV(0, Mathf.Infinity, true);

        DreamPaint.Line.Create_Game(ref rectangle, "Rectangle");

        rectangle.Apply_Material(lineMaterial);
        rectangle.Change_Width(0, rectanglePenWidth);
        rectangle.Change_Color(0, paletteColors[Random.Range(2, paletteColors.Length - 1)]);
        rectangle.Change_Joins(0, true, 0, false, true, rectanglePenWidth, 0.1F, 0.001F);

        // Read after Draw_Game so the mesh exists.
        bordersBounds = border.Get_MeshFilter_Game().mesh.bounds;
        // Example: extents of 5 by 5 give a radius of about 7.07.
        bordersBoundsLength = Mathf.Max(bordersBounds.extents.x, bordersBounds.extents.y) * sqrt2;

        bordersColliderBounds = borderBoxCollider.bounds;

        #endregion

        #region Points

        DreamPaint.Points.Create_Game(ref points, "Points");

        points.Apply_Material_NotTexture(dotMaterial);
        points.Change_Width(0, pointsPenWidth);
        // Every point uses colour 0 except indices 1 and 3, which use colour 1.
        points.Change_Color(0, paletteColors[0]);
        points.Change_Color_Positions(0, 1, paletteColors[1]);
        points.Change_Color_Positions(0, 3, paletteColors[1]);

        pointsPositions = new Vector3[5];

        // Lays out the five points in a zigzag up from the collider's lower-left corner: x
        // alternates between one and two spacings in, and y rises one spacing per point. Example:
        // corner (0,0), pen width 0.2, spacing 1 gives (1.2,1.2), (2.2,2.2), (1.2,3.2), (2.2,4.2),
        // (1.2,5.2).
        for (int i = 0; i < pointsPositions.Length; i++)
        {
            pointsPositions[i] = new Vector2(bordersColliderBounds.min.x + pointsPenWidth + ((i % 2 != 0 ? 2 : 1) * pointsMinDistance),
                bordersColliderBounds.min.y + pointsPenWidth + ((i + 1) * pointsMinDistance));
        }

        // Lets the raycast in Update pick individual points.
        pointsMeshColider = (MeshCollider)points.Get_GameObject_Game_Canvas().AddComponent(typeof(MeshCollider));

        #endregion

        #region Quadratic Bezier

        DreamPaint.Line.Create_Game(ref quadraticBezier, "Quadratic Bezier");

        quadraticBezier.Apply_Material(lineMaterial);
        quadraticBezierShape = -1;

        #endregion

        layerZ = -offsetZ;

        // Update keeps adding to this offset, so it starts from zero.
        dashMaterial.mainTextureOffset = Vector2.zero;

        // The button names the mode a click switches to; the camera starts in 3D.
        buttonCamText = "2D";

        // Button labels name the next enum value and wrap to the first after the last. The leading
        // "p" is cut and underscores become spaces, so the default pLine shows "Ellipse" and
        // pQuadratic_Bezier would show "Quadratic Bezier".
        int primitiveTemp = (int)primitive;
        primitiveTemp += 1;
        if (primitiveTemp == System.Enum.GetNames(typeof(Primitive)).Length) primitiveTemp = 0;
        buttonPrimitiveText = ((Primitive)primitiveTemp).ToString().Remove(0, 1).Replace("_", " ");

        // Effect names are shown unchanged, so the default None shows "Dash".
        int effectTemp = (int)effect;
        effectTemp += 1;
        if (effectTemp == System.Enum.GetNames(typeof(Effect)).Length) effectTemp = 0;
        buttonEffectText = ((Effect)effectTemp).ToString();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();

        bool action = false, left_Edge = false, right_Edge = false;
        Vector3 mousePosition = new Vector3();

        // left_Edge marks the press frame and right_Edge the release frame; held frames set
        // neither.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            action = true;
            mousePosition = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) left_Edge = true;
            else if (Input.GetMouseButtonUp(0)) right_Edge = true;
        }

        if (action)
        {
            Ray toWorld = cam.ScreenPointToRay(mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(toWorld, out hit, cam.farClipPlane))
            {
                // A press on a point grabs it. Dividing the hit triangle index by 2 maps two
                // triangles to each point.
                if (left_Edge && hit.collider.name == points.Get_Name())
                {
                    pointsNumber = hit.triangleIndex / 2;
                }
                else if (hit.collider.name == border.Get_Name() || hit.collider.name == points.Get_Name())
                {
                    switch (primitive)
                    {
                        case Primitive.pLine:

                            if (left_Edge)
                            {
                                linePositions = new Vector3[] { hit.point };
                                linePositions[0].z = layerZ;
                                // A new stroke picks a fresh colour for its first point.
                                lineColor = paletteColors[Random.Range(2, paletteColors.Length - 1)];
                                line.Change_Color_Positions(lineShape, 0, lineColor);
                            }
                            else if (linePositions.Length != 0)
                            {
                                // Only xy distance counts, so layer depth does not affect spacing.
                                if (((Vector2)hit.point - (Vector2)linePositions[linePositions.Length - 1]).magnitude > lineMinDistance)
                                {
                                    System.Array.Resize(ref linePositions, linePositions.Length + 1);
                                    linePositions[linePositions.Length - 1] = hit.point;
                                    // Each added point steps one layer nearer, so the stroke's
                                    // later parts overlap its earlier ones.
                                    layerZ -= offsetZ;
                                    linePositions[linePositions.Length - 1].z = layerZ;
                                    // Example: with colorChange 4, the colour changes at points 4,
                                    // 8 and so on.
                                    if (((linePositions.Length - 1) % colorChange == 0)) lineColor = paletteColors[Random.Range(2, paletteColors.Length - 1)];
                                    line.Positions(lineShape, linePositions);
                                    line.Change_Color_Positions(lineShape, linePositions.Length - 1, lineColor);
                                    line.Draw_Game();
                                }
                            }

                            break;

                        case Primitive.pEllipse:

                            if (left_Edge)
                            {
                                ellipsePosition = hit.point;
                            }
                            else if (ellipsePosition != null)
                            {
                                // The radii start at ellipseMinDistance, so a click with no drag
                                // still gives a nonzero size. The rectangle from the min corner,
                                // sized radiusX by radiusY, is checked against the collider, and
                                // frames that fail the check keep the previous drawing.
                                float radiusX = ellipseMinDistance + Mathf.Abs(hit.point.x - ellipsePosition.Value.x);
                                float radiusY = ellipseMinDistance + Mathf.Abs(hit.point.y - ellipsePosition.Value.y);

                                float minPositionX = Mathf.Min(hit.point.x, ellipsePosition.Value.x);
                                float minPositionY = Mathf.Min(hit.point.y, ellipsePosition.Value.y);

                                if (BoundsContainsRect(bordersColliderBounds, minPositionX, minPositionY, radiusX, radiusY))
                                {
                                    ellipse.Positions_Ellipse(ellipseShape, new Vector3(minPositionX, minPositionY, layerZ),
                                                                      radiusX, radiusY,
                                                                      Mathf.CeilToInt(radiusX * 2) + Mathf.CeilToInt(radiusY * 2));
                                    ellipse.Draw_Game();
                                }
                            }
                            break;

                        case Primitive.pRectangle:

                            if (left_Edge)
                            {
                                rectanglePosition = hit.point;
                            }
                            else if (rectanglePosition != null)
                            {
                                // Uses the same minimum-size rule and bounds check as the ellipse.
                                float width = rectangleMinDistance + Mathf.Abs(hit.point.x - rectanglePosition.Value.x);
                                float height = rectangleMinDistance + Mathf.Abs(hit.point.y - rectanglePosition.Value.y);

                                float minPositionX = Mathf.Min(hit.point.x, rectanglePosition.Value.x);
                                float minPositionY = Mathf.Min(hit.point.y, rectanglePosition.Value.y);

                                if (BoundsContainsRect(bordersColliderBounds, minPositionX, minPositionY, width, height))
                                {
                                    rectangle.Positions_Rectangle(rectangleShape, new Vector3(minPositionX, minPositionY, layerZ), width, height);

                                    rectangle.Draw_Game();
                                }
                            }
                            break;

                        case Primitive.pQuadratic_Bezier:

                            if (pointsNumber != null)
                            {
                                bool isCorrect = true;

                                // Rejects positions closer than pointsMinDistance to any other
                                // point's current drawn position.
                                for (int i = 0; i < pointsPositions.Length; i++)
                                {
                                    if (i != pointsNumber.Value)
                                    {
                                        if (((Vector2)(hit.point - points.Get_Visual(0)[i])).magnitude < pointsMinDistance)
                                        {
                                            isCorrect = false;
                                            break;
                                        }
                                    }
                                }

                                if (isCorrect)
                                {
                                    // The square of side pointsPenWidth/2 centred on the hit must
                                    // lie inside the collider bounds.
                                    if (BoundsContainsRect(bordersColliderBounds, hit.point.x - pointsPenWidth / 4, hit.point.y - pointsPenWidth / 4, pointsPenWidth / 2, pointsPenWidth / 2))
                                    {
                                        // The move is measured from the point's base position in
                                        // pointsPositions, not from where it is drawn now.
                                        Vector2 moveDirection = hit.point - pointsPositions[pointsNumber.Value];

                                        points.Change_Offset_Positions(0, pointsNumber.Value, moveDirection);
                                        points.Draw_Game();

                                        // Clearing sharedMesh before reassigning it makes the
                                        // MeshCollider rebuild from the edited mesh.
                                        pointsMeshColider.sharedMesh = null;
                                        pointsMeshColider.sharedMesh = points.Get_Mesh_Game_Editor();

                                        // Rebuilds the curve from the points' drawn positions.
                                        quadraticBezier.Positions_QuadraticBezier(quadraticBezierShape, points.Get_Visual(0), 60, true);
                                        quadraticBezier.Draw_Game();
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    right_Edge = true;
                }
            }
            else
            {
                right_Edge = true;
            }

            if (right_Edge)
            {
                switch (primitive)
                {
                    case Primitive.pLine:
                        // Strokes with fewer than two points are not committed; the index stays
                        // and the next press overwrites it.
                        if (linePositions.Length >= 2)
                        {
                            // Moves to the next shape index and styles it now, choosing the UV
                            // mode from the effect.
                            lineShape += 1;
                            line.Change_Width(lineShape, linePenWidth);
                            if (effect == Effect.Blur) line.Change_UV(lineShape, Mathf.Infinity, false);
                            else line.Change_UV(lineShape, 0, false);
                            linePositions = new Vector3[0];
                            layerZ -= offsetZ;
                        }
                        break;

                    case Primitive.pEllipse:
                        // Commits only when the current index is the last entry of Get_Real(),
                        // meaning an ellipse was drawn into it; otherwise the same index is
                        // reused.
                        if (ellipseShape == ellipse.Get_Real().Length - 1)
                        {
                            ellipseShape += 1;
                            ellipse.Change_Width(ellipseShape, ellipsePenWidth);
                            ellipse.Change_Color(ellipseShape, paletteColors[Random.Range(2, paletteColors.Length - 1)]);
                            ellipse.Change_Joins(ellipseShape, true, 0, false, true, ellipsePenWidth, 0.1F, 0.001F);
                            if (effect == Effect.Dash) ellipse.Change_UV(ellipseShape, 0, false);
                            else ellipse.Change_UV(ellipseShape, Mathf.Infinity, false);
                            layerZ -= offsetZ;
                        }
                        // The anchor is always cleared, so later drag frames are ignored.
                        ellipsePosition = null;
                        break;

                    case Primitive.pRectangle:
                        if (rectangleShape == rectangle.Get_Real().Length - 1)
                        {
                            rectangleShape += 1;
                            rectangle.Change_Width(rectangleShape, rectanglePenWidth);
                            rectangle.Change_Color(rectangleShape, paletteColors[Random.Range(2, paletteColors.Length - 1)]);
                            rectangle.Change_Joins(rectangleShape, true, 0, false, true, rectanglePenWidth, 0.1F, 0.001F);

                            // Rectangles use their own UV setting for Dash.
                            switch (effect)
                            {
                                case Effect.None:
                                    rectangle.Change_UV(rectangleShape, 0, false);
                                    break;
                                case Effect.Dash:
                                    rectangle.Change_UV(rectangleShape, 1, true);
                                    break;
                                case Effect.Blur:
                                    rectangle.Change_UV(rectangleShape, Mathf.Infinity, false);
                                    break;
                            }

                            layerZ -= offsetZ;
                        }
                        rectanglePosition = null;
                        break;

                    case Primitive.pQuadratic_Bezier:
                        // Releasing the button drops the grabbed point.
                        pointsNumber = null;
                        break;
                }
            }
        }

        // Example: dashSpeed 1 scrolls 2 units per second for Dash and 0.5 for Blur; None leaves
        // the offset still.
        if (effect == Effect.Dash)
        {
            dashMaterial.mainTextureOffset += new Vector2(2 * dashSpeed * Time.deltaTime, 0);
        }
        else
            if (effect == Effect.Blur)
        {
            dashMaterial.mainTextureOffset += new Vector2((dashSpeed / 2) * Time.deltaTime, 0);
        }

        if (camIs2D)
        {
            // Passes the border's half-side and a depth one layer beyond the stack, with a margin
            // of 1 and a clip spare of 0.1.
            SetCamera2D(cam, bordersBounds.center, bordersBoundsLength / sqrt2, -layerZ + offsetZ, new Vector2(1F, 0.1F));
        }
        else
        {
            // Orbit radius R = cameraOffsetLength + bordersBoundsLength. Subtracting
            // bordersBoundsLength cancels what SetCamera3D adds, so the camera traces a circle of
            // radius R around the centre at cameraOffsetHeight, one turn every 2π/cameraSpeed
            // seconds.
            SetCamera3D(cam, bordersBounds.center, bordersBoundsLength, -layerZ, new Vector3((cameraOffsetLength + bordersBoundsLength) * Mathf.Sin(Time.time * cameraSpeed) - bordersBoundsLength,
            (cameraOffsetLength + bordersBoundsLength) * Mathf.Cos(Time.time * cameraSpeed) - bordersBoundsLength,
            -cameraOffsetHeight));
        }
    }

    private void OnGUI()
    {
        // Sizes follow the longer screen side.
        float screen = cam.aspect >= 1 ? Screen.width : Screen.height;

        float buttonSize = screen * buttonScale;
        float indentSize = screen * spaceScale;

        GUI.skin.button.fontSize = Mathf.CeilToInt(buttonSize * textScale);

        // The top-right button toggles the camera, and its label names the mode the next click
        // switches to.
        if (GUI.Button(new Rect(Screen.width - buttonSize - indentSize, indentSize, buttonSize, buttonSize / 2), buttonCamText))
        {
            if (camIs2D)
            {
                camIs2D = false;
                buttonCamText = "Camera 2D";
            }
            else
            {
                camIs2D = true;
                buttonCamText = "Camera 3D";
            }
        }

        // The bottom-left button parses its label back to the enum by restoring "p" and the
        // underscores, relabels itself with the following value, and hides the points.
        if (GUI.Button(new Rect(indentSize, Screen.height - buttonSize / 2 - indentSize, buttonSize, buttonSize / 2), buttonPrimitiveText))
        {
            primitive = (Primitive)System.Enum.Parse(typeof(Primitive), "p" + buttonPrimitiveText.Replace(" ", "_"));

            int primitiveTemp = (int)primitive;
            primitiveTemp += 1;
            if (primitiveTemp == System.Enum.GetNames(typeof(Primitive)).Length) primitiveTemp = 0;
            buttonPrimitiveText = ((Primitive)primitiveTemp).ToString().Remove(0, 1).Replace("_", " ");

            points.Get_GameObject_Game_Canvas().SetActive(false);
        }

        // The top-left button applies the effect named on its label, then shows the next one.
        if (GUI.Button(new Rect(indentSize, indentSize, buttonSize, buttonSize / 2), buttonEffectText))
        {
            effect = (Effect)System.Enum.Parse(typeof(Effect), buttonEffectText);

            int effectTemp = (int)effect;
            effectTemp += 1;
            if (effectTemp == System.Enum.GetNames(typeof(Effect)).Length) effectTemp = 0;
            buttonEffectText = ((Effect)effectTemp).ToString();

            // Each case swaps the material on all four objects and reapplies UV for every index up
            // to the current one, including the styled next shape. An object is redrawn only if
            // its index has moved past its start value.
            switch (effect)
            {
                case Effect.None:
                    line.Apply_Material(lineMaterial);
                    for (int i = 0; i <= lineShape; i++)
                    {
                        line.Change_UV(i, 0, false);
                    }
                    if (lineShape != 0) line.Draw_Game();

                    ellipse.Apply_Material(lineMaterial);
                    for (int i = 0; i <= ellipseShape; i++)
                    {
                        ellipse.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (ellipseShape != 0) ellipse.Draw_Game();

                    rectangle.Apply_Material(lineMaterial);
                    for (int i = 0; i <= rectangleShape; i++)
                    {
                        rectangle.Change_UV(i, 0, false);
                    }
                    if (rectangleShape != 0) rectangle.Draw_Game();

                    quadraticBezier.Apply_Material(lineMaterial);
                    for (int i = 0; i <= quadraticBezierShape; i++)
                    {
                        quadraticBezier.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (quadraticBezierShape != -1) quadraticBezier.Draw_Game();
                    break;

                case Effect.Dash:
                    line.Apply_Material(dashMaterial);
                    for (int i = 0; i <= lineShape; i++)
                    {
                        line.Change_UV(i, 0, false);
                    }
                    if (lineShape != 0) line.Draw_Game();

                    ellipse.Apply_Material(dashMaterial);
                    for (int i = 0; i <= ellipseShape; i++)
                    {
                        ellipse.Change_UV(i, 0, false);
                    }
                    if (ellipseShape != 0) ellipse.Draw_Game();

                    rectangle.Apply_Material(dashMaterial);
                    for (int i = 0; i <= rectangleShape; i++)
                    {
                        rectangle.Change_UV(i, 1, true);
                    }
                    if (rectangleShape != 0) rectangle.Draw_Game();

                    quadraticBezier.Apply_Material(dashMaterial);
                    for (int i = 0; i <= quadraticBezierShape; i++)
                    {
                        quadraticBezier.Change_UV(i, 0, false);
                    }
                    if (quadraticBezierShape != -1) quadraticBezier.Draw_Game();
                    break;

                case Effect.Blur:
                    line.Apply_Material(dashMaterial);
                    for (int i = 0; i <= lineShape; i++)
                    {
                        line.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (lineShape != 0) line.Draw_Game();

                    ellipse.Apply_Material(dashMaterial);
                    for (int i = 0; i <= ellipseShape; i++)
                    {
                        ellipse.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (ellipseShape != 0) ellipse.Draw_Game();

                    rectangle.Apply_Material(dashMaterial);
                    for (int i = 0; i <= rectangleShape; i++)
                    {
                        rectangle.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (rectangleShape != 0) rectangle.Draw_Game();

                    quadraticBezier.Apply_Material(dashMaterial);
                    for (int i = 0; i <= quadraticBezierShape; i++)
                    {
                        quadraticBezier.Change_UV(i, Mathf.Infinity, false);
                    }
                    if (quadraticBezierShape != -1) quadraticBezier.Draw_Game();
                    break;
            }
        }

        // Clear resets every index, drops anchors and the grabbed point, hides the points and
        // resets the depth.
        if (GUI.Button(new Rect(Screen.width - buttonSize - indentSize, Screen.height - buttonSize / 2 - indentSize, buttonSize, buttonSize / 2), "Clear"))
        {
            lineShape = 0;
            linePositions = new Vector3[0];
            line.Positions_Clear();
            line.Draw_Game();

            ellipseShape = 0;
            ellipsePosition = null;
            ellipse.Positions_Clear();
            ellipse.Draw_Game();

            rectangleShape = 0;
            rectanglePosition = null;
            rectangle.Positions_Clear();
            rectangle.Draw_Game();

            pointsNumber = null;
            points.Get_GameObject_Game_Canvas().SetActive(false);

            quadraticBezierShape = -1;
            quadraticBezier.Positions_Clear();
            quadraticBezier.Draw_Game();

            layerZ = -offsetZ;
        }

        // The New button appears only in Bezier mode.
        if (primitive == Primitive.pQuadratic_Bezier && GUI.Button(new Rect((Screen.width - buttonSize) / 2, Screen.height - buttonSize / 2 - indentSize, buttonSize, buttonSize / 2), "New"))
        {
            // Points sit half a layer nearer than the curve.
            for (int i = 0; i < pointsPositions.Length; i++)
            {
                pointsPositions[i].z = layerZ - offsetZ / 2;
            }
            // A zero offset returns the points to their base positions from any earlier curve.
            points.Change_Offset(0, Vector2.zero);
            points.Positions(0, pointsPositions);
            points.Draw_Game();
            points.Get_GameObject_Game_Canvas().SetActive(true);

            pointsMeshColider.sharedMesh = null;
            pointsMeshColider.sharedMesh = points.Get_Mesh_Game_Editor();

            quadraticBezierShape += 1;

            quadraticBezier.Change_Width(quadraticBezierShape, quadraticBezierPenWidth);
            quadraticBezier.Change_Color(quadraticBezierShape, paletteColors[Random.Range(2, paletteColors.Length - 1)]);
            quadraticBezier.Change_Joins(quadraticBezierShape, true, 0, false, false, 0.1F, 0.1F, 0.001F);
            // Pushes the curve +z by half a layer so it lands on layerZ behind the points.
            // Example: with offsetZ 0.02 and layerZ -0.1, the points sit at -0.11 and the curve at
            // -0.1.
            quadraticBezier.Change_Offset(quadraticBezierShape, Vector3.forward * offsetZ / 2);

            quadraticBezier.Positions_QuadraticBezier(quadraticBezierShape, points.Get_Visual(0), 60, true);

            if (effect == Effect.Dash) quadraticBezier.Change_UV(quadraticBezierShape, 0, false);
            else quadraticBezier.Change_UV(quadraticBezierShape, Mathf.Infinity, false);

            quadraticBezier.Draw_Game();
        
            // Moves layerZ on, keeping this curve's layer for it alone.
            layerZ -= offsetZ;
        }
    }
}
