/*
 * Converts between integer grid cells and 2D positions on a grid whose origin is the position
 * argument and whose cells have a given width and height, with rows running along y and columns
 * along x. Every shorthand overload forwards to a width-and-height form. A single-cell conversion
 * returns the cell centre unless corner is set, and the array forms convert each element in order.
 * Cells compare by value on both fields through the overloaded operators, which Equals also uses.
 */
using UnityEngine;

namespace DreamAStar
{
    [System.Serializable]
    public struct Cell
    {
        public int row;
        public int column;

        public Cell(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        /// <summary>
        /// Equals defers to operator ==, so boxed cells compare by row and column; any object that
        /// is not a Cell, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj) { return obj is Cell && this == (Cell)obj; }
        /// <summary>
        /// Equal cells always hash alike. Because an int hashes to its own value, mirrored cells
        /// such as (1, 2) and (2, 1) both hash to 1 ^ 2 = 3, and Equals then tells them apart.
        /// </summary>
        public override int     GetHashCode()   { return row.GetHashCode() ^ column.GetHashCode(); }

        /*
        * To Vector2 - Cell Size by WIDTH and HEIGHT
        * = Position by Center
        * */
        public static Vector2   ToVector2(Cell cell, Vector2 position, float length) { return ToVector2(cell, position, length, length); }
        /// <summary>
        /// Uses one length for both sides, so the cells are square.
        /// </summary>
        public static Vector2   ToVector2(Cell cell, Vector2 position, float length, bool corner) { return ToVector2(cell, position, length, length, corner); }
        public static Vector2[] ToVector2(Cell[] cell, Vector2 position, float length) { return ToVector2(cell, position, length, length); }
        public static Vector2[] ToVector2(Cell[] cell, Vector2 position, float length, bool corner) { return ToVector2(cell, position, length, length, corner); }
        /// <summary>
        /// With no corner flag the result is the cell centre.
        /// </summary>
        public static Vector2   ToVector2(Cell cell, Vector2 position, float width, float height) { return ToVector2(cell, position, width, height, false); }

        /// <summary>
        /// Corner mode returns the cell's lower-left corner (origin plus column*width, row*height);
        /// otherwise half a cell is added to it. Example: row 2, column 3, origin (0,0), width 1,
        /// height 2 gives corner (3,4) and centre (3.5,5).
        /// </summary>
        public static Vector2 ToVector2(Cell cell, Vector2 position, float width, float height, bool corner)
        {
            return corner ? position + new Vector2(cell.column * width, cell.row * height) :
                position + (new Vector2(width, height) / 2) + new Vector2(cell.column * width, cell.row * height);
        }

        /// <summary>
        /// Null input gives null and an empty array gives an empty one; each cell is converted to
        /// its centre.
        /// </summary>
        public static Vector2[] ToVector2(Cell[] cell, Vector2 position, float width, float height)
        {
            if (cell == null)
            {
                return null;
            }

            Vector2[] vector = new Vector2[cell.Length];

            for (int i = 0; i < cell.Length; i++)
            {
                vector[i] = ToVector2(cell[i], position, width, height);
            }

            return vector;
        }

        public static Vector2[] ToVector2(Cell[] cell, Vector2 position,
            float width, float height, bool corner)
        {
            if (cell == null)
            {
                return null;
            }

            Vector2[] vector = new Vector2[cell.Length];

            for (int i = 0; i < cell.Length; i++)
            {
                vector[i] = ToVector2(cell[i], position, width, height, corner);
            }

            return vector;
        }

        /*
        * To Cell - Cell Size by WIDTH and HEIGHT
        * */
        public static Cell   ToCell(Vector2 vector2, Vector2 position,  float length) { return ToCell(vector2, position, length, length); }
        public static Cell[] ToCell(Vector2[] vector2, Vector2 position, float length) { return ToCell(vector2, position, length, length); }

        /// <summary>
        /// Inverse of ToVector2: the offset from the origin is divided by the cell size and
        /// floored, so any point inside a cell, its corner or its centre, maps back to that cell.
        /// Example: (3.5,5) with origin (0,0), width 1, height 2 gives row 2, column 3. Points left
        /// of or below the origin floor to negative indices such as -1.
        /// </summary>
        public static Cell ToCell(Vector2 vector2, Vector2 position, float width, float height)
        {
            return new Cell(Mathf.FloorToInt((vector2.y - position.y) / height),
                            Mathf.FloorToInt((vector2.x - position.x) / width));
        }

        /// <summary>
        /// Null gives null; otherwise each point is converted in order into a new array of the same
        /// length.
        /// </summary>
        public static Cell[] ToCell(Vector2[] vector2, Vector2 position,
            float width, float height)
        {
            if (vector2 == null)
            {
                return null;
            }

            Cell[] cell = new Cell[vector2.Length];

            for (int i = 0; i < vector2.Length; i++)
            {
                cell[i] = ToCell(vector2[i], position,
                    width, height);
            }

            return cell;
        }

        public static bool operator == (Cell c0, Cell c1)
        {
            return c0.row == c1.row &&
                   c0.column == c1.column;
        }

        public static bool operator != (Cell c0, Cell c1)
        {
            return !(c0 == c1);
        }
    }
}
