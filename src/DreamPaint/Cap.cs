namespace DreamPaint {
	// The end of a line: none, or a cap whose texture runs against (Left) or along (Right) the line.
	public enum Cap { None, Left, Right }
}
