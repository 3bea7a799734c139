/*
 * Forwards warning and error messages to the Unity console and holds a shared material built from
 * the Unlit/Texture shader.
 */
using UnityEngine;

namespace DreamPaint
{
    internal static class Log
    {
        public static Material defaultMaterial = new Material(Shader.Find("Unlit/Texture"));
        public static void Warning(string text)
        {
            Debug.LogWarning(text);
        }

        public static void Error(string text)
        {
            Debug.LogError(text);
        }
    }
}
