/*
 * Keeps a min-priority queue of grid cells for the path search as an array-backed binary heap
 * split across two parallel lists. Push appends an entry and bubbles it up. Pop takes the root and
 * sinks the former last entry down from the root. Dicrease lowers a stored score and bubbles that
 * entry up. Both lists must change together so that index i names one cell and its score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DreamAStar
{
    internal class BinaryHeap
    {
        /// <summary>
        /// Parallel to scores: index 0 holds the smallest score, and entry i has its children at
        /// 2i+1 and 2i+2.
        /// </summary>
        private List<Cell> positions;
        private List<float> scores;

        public BinaryHeap()
        {
            positions = new List<Cell>();
            scores = new List<float>();
        }

        public int Size { get { return positions.Count; } }

        private void BubbleUp(int number)
        {
            Cell position = positions[number];
            float score = scores[number];
            while (number > 0)
            {
                // Integer division makes this (number - 1) / 2, so entries 3 and 4 both get parent
                // 1 and entry 1 gets parent 0.
                int parentNumber = Mathf.FloorToInt((number + 1) / 2) - 1;
                Cell parentPosition = positions[parentNumber];
                float parentScore = scores[parentNumber];
                if (score < parentScore)
                {
                    positions[parentNumber] = position;
                    scores[parentNumber] = score;
                    positions[number] = parentPosition;
                    scores[number] = parentScore;
                    number = parentNumber;
                }
                else break;
            }
        }

        private void SinkDown(int number)
        {
            Cell position = positions[number];
            float score = scores[number];
            while (true)
            {
                // For number 0 the children are 1 and 2. The entry swaps with the smaller child
                // only when that child is strictly smaller, so equal scores end the loop.
                int childNumber2 = (number + 1) * 2;
                int childNumber1 = childNumber2 - 1;
                bool set = false;
                int number2 = 0;
                float score2 = 0;
                if (childNumber1 < positions.Count)
                {
                    score2 = scores[childNumber1];
                    if (score2 < score)
                    {
                        set = true;
                        number2 = childNumber1;
                    }
                }
                if (childNumber2 < positions.Count)
                {
                    float score3 = scores[childNumber2];
                    if (score3 < (set ? score2 : score))
                    {
                        set = true;
                        number2 = childNumber2;
                    }
                }
                if (set)
                {
                    positions[number] = positions[number2];
                    scores[number] = scores[number2];
                    positions[number2] = position;
                    scores[number2] = score;
                    number = number2;
                }
                else break;
            }
        }

        public Cell Pop()
        {
            Cell first = positions[0];
            int removeNumber = positions.Count - 1;
            Cell lastPosition = positions[removeNumber];
            float lastScore = scores[removeNumber];
            positions.RemoveAt(removeNumber);
            scores.RemoveAt(removeNumber);
            // If the heap held one entry it is now empty, so nothing moves to the root. Calling
            // Pop on an empty heap fails at positions[0], so callers check Size first.
            if (removeNumber - 1 >= 0)
            {
                positions[0] = lastPosition;
                scores[0] = lastScore;
                SinkDown(0);
            }
            return first;
        }

        public void Push(Cell position, float score)
        {
            positions.Add(position);
            scores.Add(score);
            BubbleUp(positions.Count - 1);
        }

        /// <summary>
        /// IndexOf searches the list in order, and the entry only moves toward the root. The new
        /// score must therefore not exceed the old one, as in Path, which calls this only after g
        /// drops.
        /// </summary>
        public void Dicrease(Cell position, float score)
        {
            int number = positions.IndexOf(position);
            scores[number] = score;
            BubbleUp(number);
        }
    }
}
