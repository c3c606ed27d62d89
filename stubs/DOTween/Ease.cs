// Replaces DOTween's Ease enum and its ease curves (the usual Penner curves).
using System;

namespace DG.Tweening
{
    /// <summary>Ease curves. The order keeps DOTween's numbering (a scene may store the number).</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class EaseCurves
    {
        const double Back = 1.70158;

        /// <summary>Maps a time fraction 0..1 to a progress fraction (0 at 0, 1 at 1).</summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)In(x, 2);
                case Ease.OutQuad: case Ease.Unset: return (float)Out(x, 2);
                case Ease.InOutQuad: return (float)InOut(x, 2);
                case Ease.InCubic: return (float)In(x, 3);
                case Ease.OutCubic: return (float)Out(x, 3);
                case Ease.InOutCubic: return (float)InOut(x, 3);
                case Ease.InQuart: return (float)In(x, 4);
                case Ease.OutQuart: return (float)Out(x, 4);
                case Ease.InOutQuart: return (float)InOut(x, 4);
                case Ease.InQuint: return (float)In(x, 5);
                case Ease.OutQuint: return (float)Out(x, 5);
                case Ease.InOutQuint: return (float)InOut(x, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5
                        ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2
                        : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic: return (float)(1 - OutElastic(1 - x));
                case Ease.OutElastic: return (float)OutElastic(x);
                case Ease.InOutElastic:
                    return (float)(x < 0.5 ? (1 - OutElastic(1 - 2 * x)) / 2 : (1 + OutElastic(2 * x - 1)) / 2);
                case Ease.InBack: return (float)((Back + 1) * x * x * x - Back * x * x);
                case Ease.OutBack:
                    {
                        double y = x - 1;
                        return (float)(1 + (Back + 1) * y * y * y + Back * y * y);
                    }
                case Ease.InOutBack:
                    {
                        double c = Back * 1.525;
                        return (float)(x < 0.5
                            ? (Math.Pow(2 * x, 2) * ((c + 1) * 2 * x - c)) / 2
                            : (Math.Pow(2 * x - 2, 2) * ((c + 1) * (x * 2 - 2) + c) + 2) / 2);
                    }
                case Ease.InBounce: return (float)(1 - OutBounce(1 - x));
                case Ease.OutBounce: return (float)OutBounce(x);
                case Ease.InOutBounce:
                    return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
                default: return (float)Out(x, 2);
            }
        }

        static double In(double x, int power)
        {
            return Math.Pow(x, power);
        }

        static double Out(double x, int power)
        {
            return 1 - Math.Pow(1 - x, power);
        }

        static double InOut(double x, int power)
        {
            return x < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(x, power) : 1 - Math.Pow(-2 * x + 2, power) / 2;
        }

        static double OutElastic(double x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            return Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
        }

        static double OutBounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) { x -= 1.5 / d; return n * x * x + 0.75; }
            if (x < 2.5 / d) { x -= 2.25 / d; return n * x * x + 0.9375; }
            x -= 2.625 / d;
            return n * x * x + 0.984375;
        }
    }
}
