/*
 * Finds routes on a rectangular grid of weighted nodes with an A* search that uses BinaryHeap as
 * its open list and a Manhattan-distance estimate. Each Node holds its own entry cost and layer
 * tags, plus per-search scores, parent links and open/closed flags. Path first resets only the
 * nodes the previous search touched. It then expands neighbours that are in range and share a
 * layer with the current node. It rebuilds the route from parent links, starting at the goal or,
 * when asked, at the nearest reached cell. The overload with points reads the g scores left on
 * those nodes to see how far a budget reaches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DreamAStar
{
    [System.Serializable]
    public class Node
    {
        /// <summary>
        /// f = g + h, where g is the cost accumulated from the start and h is the Manhattan
        /// estimate to the end.
        /// </summary>
        public float f, g, h;
        /// <summary>
        /// Cost of entering this node. Mathf.Infinity makes the node impassable, and the default 0
        /// makes entering it free.
        /// </summary>
        public float cost;
        public bool visited;
        public bool closed;
        public Cell parentPosition;
        public Node parentNode;
        /// <summary>
        /// A neighbour is reachable only if it shares at least one value with the current node's
        /// layers. New nodes hold a single 0, so by default they all connect.
        /// </summary>
        public int[] layers;

        public Node()
        {
            layers = new int[1];
        }

        /// <summary>
        /// Clears only per-search state: cost and layers are kept. parentPosition is left stale,
        /// because route rebuilding stops on a null parentNode.
        /// </summary>
        public void Reset()
        {
            f = g = h = 0f;
            visited = false;
            closed = false;
            parentNode = null;
        }
    }

    public class Grid
    {
        private const float sqrt2 = 1.4142135f;
        public Node[][] nodes;
        private int rows, columns;
        /// <summary>
        /// Holds the nodes touched by the last Path call, which are reset at the start of the next
        /// call so that cleanup never walks the whole grid.
        /// </summary>
        private List<Node> resetList;
        public Grid(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
            nodes = new Node[rows][];
            for (int i = 0; i < rows; i++)
            {
                nodes[i] = new Node[columns];
                for (int j = 0; j < columns; j++)
                    nodes[i][j] = new Node();
            }
            resetList = new List<Node>();
        }

        private float Manhattan(Cell posistion0, Cell posistion1)
        {
            return Mathf.Abs(posistion1.row - posistion0.row) + Mathf.Abs(posistion1.column - posistion0.column);
        }

        private bool InRange(int row, int column)
        {
            if (row < 0 || row >= rows) return false;
            if (column < 0 || column >= columns) return false;
            return true;
        }

        private bool InLayer(int[] currentLayers, int row, int column)
        {
            int[] nodeLayers = nodes[row][column].layers;
            for (int i = 0; i < currentLayers.Length; i++)
            {
                int current = currentLayers[i];
                for (int j = 0; j < nodeLayers.Length; j++)
                {
                    if (current == nodeLayers[j]) return true;
                }
            }
            return false;
        }

        public Cell[] Path(Cell start, Cell end, bool diagonals, bool closest)
        {
            // Must run before the search, or visited, closed and g from the previous call would
            // block or misprice nodes.
            for (int i = 0; i < resetList.Count; i++) resetList[i].Reset();
            resetList.Clear();

            Cell current;
            Node node;
            BinaryHeap heap = new BinaryHeap();
            Cell targetCell = start;
            Node targetNode = nodes[start.row][start.column];
            bool found = false;

            // The start keeps g = 0 from Reset, so its f is just its estimate. It also serves as
            // the first fallback target when closest is set.
            targetNode.h = targetNode.f = Manhattan(start, end);
            heap.Push(targetCell, targetNode.f);
            resetList.Add(targetNode);
            while (heap.Size > 0)
            {
                current = heap.Pop();
                node = nodes[current.row][current.column];
                // The goal is tested when popped rather than when pushed, so it is accepted only
                // once it has the lowest f on the heap.
                if (current.row == end.row && current.column == end.column)
                {
                    targetCell = current;
                    targetNode = node;
                    found = true;
                    break;
                }
                node.closed = true;
                List<Cell> neighbours = new List<Cell>();
                List<bool> diagonal = new List<bool>();
                int[] currentLayers = nodes[current.row][current.column].layers;
                int round_row = current.row - 1;
                int round_column = current.column;
                if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                {
                    neighbours.Add(new Cell(round_row, round_column));
                    diagonal.Add(false);
                }
                round_row = current.row;
                round_column = current.column + 1;
                if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                {
                    neighbours.Add(new Cell(round_row, round_column));
                    diagonal.Add(false);
                }
                round_row = current.row + 1;
                round_column = current.column;
                if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                {
                    neighbours.Add(new Cell(round_row, round_column));
                    diagonal.Add(false);
                }
                round_row = current.row;
                round_column = current.column - 1;
                if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                {
                    neighbours.Add(new Cell(round_row, round_column));
                    diagonal.Add(false);
                }
                if (diagonals)
                {
                    round_row = current.row - 1;
                    round_column = current.column - 1;
                    if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                    {
                        neighbours.Add(new Cell(round_row, round_column));
                        diagonal.Add(true);
                    }
                    round_row = current.row + 1;
                    round_column = current.column - 1;
                    if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                    {
                        neighbours.Add(new Cell(round_row, round_column));
                        diagonal.Add(true);
                    }
                    round_row = current.row + 1;
                    round_column = current.column + 1;
                    if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                    {
                        neighbours.Add(new Cell(round_row, round_column));
                        diagonal.Add(true);
                    }
                    round_row = current.row - 1;
                    round_column = current.column + 1;
                    if (InRange(round_row, round_column) && InLayer(currentLayers, round_row, round_column))
                    {
                        neighbours.Add(new Cell(round_row, round_column));
                        diagonal.Add(true);
                    }
                }

                for (int i = 0; i < neighbours.Count; i++)
                {
                    Cell position = neighbours[i];
                    Node neighbour = nodes[position.row][position.column];
                    if (neighbour.closed || neighbour.cost == Mathf.Infinity) continue;
                    // Entering a neighbour costs that neighbour's own cost, scaled by 1.4142135
                    // for a diagonal step. For example, moving diagonally from g = 2 into a cost-3
                    // node gives 2 + 4.24 = 6.24.
                    float g = diagonal[i] ? node.g + neighbour.cost * sqrt2 : node.g + neighbour.cost;
                    if (!neighbour.visited || g < neighbour.g)
                    {
                        neighbour.parentPosition = current;
                        neighbour.parentNode = node;
                        neighbour.g = g;
                        // h depends only on position, so it is computed once on the first visit
                        // and reused when a cheaper g turns up later.
                        if (!neighbour.visited) neighbour.h = Manhattan(position, end);
                        neighbour.f = g + neighbour.h;
                        if (closest)
                        {
                            // targetNode starts as the start node, so the fallback target only changes
                            // when a neighbour is strictly nearer or equally near but cheaper.
                            if (neighbour.h < targetNode.h || (neighbour.h == targetNode.h && neighbour.g < targetNode.g))
                            {
                                targetCell = position;
                                targetNode = neighbour;
                            }
                        }

                        // A first visit puts the node on the heap and in resetList. A revisit with
                        // lower g lowers the existing heap entry instead of adding a duplicate.
                        if (!neighbour.visited)
                        {
                            neighbour.visited = true;
                            heap.Push(position, neighbour.f);
                            resetList.Add(neighbour);
                        }
                        else heap.Dicrease(position, neighbour.f);
                    }
                }
            }
            List<Cell> list;
            // If the goal was not found and closest is off, the result is null. With closest on,
            // the route leads to the reached cell with the smallest h, or is just the start if no
            // cell was nearer.
            if (found || closest)
            {
                current = targetCell;
                node = targetNode;
            }
            else return null;
            // Collects cells from the target back to the start via parentPosition, then reverses
            // them so index 0 is the start and the last entry is the target.
            list = new List<Cell>(new Cell[] { current });
            while (node.parentNode != null)
            {
                list.Add(node.parentPosition);
                node = node.parentNode;
            }
            list.Reverse();
            return list.ToArray();
        }

        /// <summary>
        /// Runs the same search, then sets max to the last path index whose accumulated g is within
        /// points, reading the g values that search left on the nodes. For g values 0, 1, 2.4, 3.4
        /// and points 2.5, max becomes 2.
        /// </summary>
        public Cell[] Path(ref int max, Cell start, Cell end, bool diagonals, bool closest, float points)
        {
            Cell[] path = Path(start, end, diagonals, closest);
            if (path == null) return null;
            // max stays unchanged when no path is returned, and is 0 when even the start's g
            // exceeds points.
            max = 0;
            for (int i = 0; i < path.Length; i++)
            {
                if (nodes[path[i].row][path[i].column].g <= points) max = i;
                else break;
            }
            return path;
        }
    }
}
