// Replaces DOTween's Ease enum with the eases the game uses (Linear, and OutQuad, DOTween's default) and their curves.
using System;

namespace DG.Tweening
{
    /// <summary>Ease curves. The values keep DOTween's numbering (a scene may store the number).</summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad = 6
    }

    internal static class EaseCurves
    {
        /// <summary>Maps a time fraction 0..1 to a progress fraction (0 at 0, 1 at 1).</summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: case Ease.Unset: return (float)Out(x, 2);
                default: return (float)Out(x, 2);
            }
        }

        static double Out(double x, int power)
        {
            return 1 - Math.Pow(1 - x, power);
        }
    }
}
