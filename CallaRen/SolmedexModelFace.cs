/*
 * Draws a front-view model on a canvas in a 1080 by 1080 logical space scaled to fit. It has three
 * triangle markers whose fill colors follow which samples a calculation holds and how near the
 * current angle is to 0, -90 or 90 degrees. DrawModel recomputes the static color arrays, draws
 * the fixed shapes and triangles, outlines the triangles through Blink, and only then rotates the
 * canvas to draw the turning parts. BlinkTriangle redraws just the triangle outlines. Both public
 * methods take the same lock, so one cannot run while the other is drawing.
 */
using System;
using SkiaSharp;

using SolmedexLibrary;

namespace CallaRen
{
    /// <summary>
    /// State lives in static fields, so values set by one DrawModel call, such as _angleDelta,
    /// carry over into the next.
    /// </summary>
    public static class SolmedexModelFace
    {
        /// <summary>
        /// View width.
        /// </summary>
        public static float Width { get; } = 1080;

        /// <summary>
        /// View height.
        /// </summary>
        public static float Height { get; } = 1080;

        /// <summary>
        /// Shared by DrawModel and BlinkTriangle so that their drawing and the static color updates
        /// do not interleave.
        /// </summary>
        static object _locker = new object();
        /// <summary>
        /// _colorState0 is the default fill, _colorState1 marks a triangle whose direction the
        /// angle is near, and _colorState2 marks a triangle held by a present sample.
        /// </summary>
        static readonly SKColor _colorState0 = SKColor.Parse("#A7A9AC");
        static readonly SKColor _colorState1 = SKColor.Parse("#00A550");
        static readonly SKColor _colorState2 = SKColor.Parse("#27A9E1");

        /// <summary>
        /// Half-width of the window that IsEqualD accepts. Each DrawModel call replaces it from the
        /// calculation when one supplies a value; otherwise the last value is kept.
        /// </summary>
        static double _angleDelta = 3.0;
        /// <summary>
        /// Both arrays are indexed 0 left, 1 up, 2 right. A true _isState2 entry stops
        /// SetAngleColor from changing that triangle's color.
        /// </summary>
        static bool[] _isState2 = new bool[3];
        static SKColor[] _stateColors = new SKColor[] { _colorState0, _colorState0, _colorState0 };

        /// <summary>
        /// True only inside the open window (b - _angleDelta, b + _angleDelta). With the default of
        /// 3, an angle of 2.9 matches 0, but 3.0 does not.
        /// </summary>
        static bool IsEqualD(double a, double b)
        {
            double eps = _angleDelta;
            return a > b - eps && a < b + eps;
        }
        /// <summary>
        /// Gives _colorState1 to at most one triangle that is not held. The else-if chain checks up
        /// first, then left, then right. So with a delta of 50, an angle of -45 lies within both 0
        /// and -90, but only the up triangle changes.
        /// </summary>
        static void SetAngleColor(double angle)
        {
            // Clears any earlier near-angle color from triangles that are not held, leaving held
            // ones untouched.
            for (int i = 0; i < _isState2.Length; i++)
            {
                if (!_isState2[i])
                {
                    _stateColors[i] = _colorState0;
                }
            }
            // upTriangle.
            if (IsEqualD(angle, 0.0) && !_isState2[1])
            {
                _stateColors[1] = _colorState1;
            }
            // leftTriangle.
            else if (IsEqualD(angle, -90.0) && !_isState2[0])
            {
                _stateColors[0] = _colorState1;
            }
            // rightTriangle.
            else if (IsEqualD(angle, 90.0) && !_isState2[2])
            {
                _stateColors[2] = _colorState1;
            }
        }
        /// <summary>
        /// Resets every triangle to the default color and marks it unheld. It then marks each
        /// triangle whose sample exists as held: Sample9 left, Sample12 up, Sample3 right. With a
        /// null calculation, all three stay default and unheld.
        /// </summary>
        static void HoldTriangleColor(SolmedexCalculation solmedexCalculation)
        {
            _stateColors[0] = _colorState0;
            _stateColors[1] = _colorState0;
            _stateColors[2] = _colorState0;

            _isState2[0] = false;
            _isState2[1] = false;
            _isState2[2] = false;

            if (solmedexCalculation == null)
            {
                return;
            }
            if (solmedexCalculation.Sample12 != null)
            {
                _isState2[1] = true;
                _stateColors[1] = _colorState2;
            }
            if (solmedexCalculation.Sample9 != null)
            {
                _isState2[0] = true;
                _stateColors[0] = _colorState2;
            }
            if (solmedexCalculation.Sample3 != null)
            {
                _isState2[2] = true;
                _stateColors[2] = _colorState2;
            }
            return;
        }
        /// <summary>
        /// Draw model.
        /// </summary>
        public static void DrawModel(SKCanvas canvas, SKImageInfo info, SolmedexCalculation solmedexCalculation, double angle, bool state = false)
        {
            lock (_locker)
            {
                canvas.Clear();
                // The smaller ratio keeps the whole square in view; a 540 by 720 view gives
                // min(0.5, 0.667) = 0.5. Scale multiplies onto the canvas's current matrix rather
                // than replacing it.
                float scale = Math.Min(info.Width / Width, info.Height / Height);
                canvas.Scale(scale);

                // Held colors are set before the angle check because SetAngleColor skips triangles
                // already marked as held.
                HoldTriangleColor(solmedexCalculation);

                // With no calculation, the window from the previous call is kept, because the
                // field is static.
                _angleDelta = solmedexCalculation?.AngleDelta ?? _angleDelta;
                SetAngleColor(angle);

                // Lower rectangle.
                string pathData = "M930.568,780.727H149.432l207.165-245.44c5.276-6.251,13.04-9.858,21.221-9.858h335.449c8.443,0,16.427,3.841,21.696,10.437L930.568,780.727z";
                // Object initializers assign in order, so setting IsStroke true and then Style to
                // Fill leaves this paint filling. The next paint does the reverse and strokes,
                // giving each shape a fill and then a black outline.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#A7A9AC"), StrokeWidth = 1, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 1, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Lower middle part.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#BCBEC0"), StrokeWidth = 1, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    // DrawRect takes x, y, width and height here, so the rectangle spans x 149.432
                    // to 930.568. That matches the bottom edge of the shape drawn above.
                    canvas.DrawRect(149.432f, 780.727f, 781.136f, 64.777f, paint);
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 1, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    canvas.DrawRect(149.432f, 780.727f, 781.136f, 64.777f, paint);
                }
                // Circle A.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#27AAE1"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    // Both circles share the centre (540, 540), the middle of the logical square,
                    // which is also the pivot of the rotation below.
                    canvas.DrawCircle(540, 540, 119.273f, paint);
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    canvas.DrawCircle(540, 540, 119.273f, paint);
                }
                // Circle B.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#E6E7E8"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawCircle(540, 540, 58.497f, paint);
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    canvas.DrawCircle(540, 540, 58.497f, paint);
                }

                // Triangle left.
                using (SKPaint paint = new SKPaint() { Color = _stateColors[0], StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    pathData = "M81.981,544.847L20.92,587.896c-3.953,2.787-9.42-0.026-9.42-4.847v-86.098c0-4.821,5.467-7.634,9.42-4.847l61.061,43.049C85.34,537.52,85.34,542.48,81.981,544.847z";
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Triangle up.
                using (SKPaint paint = new SKPaint() { Color = _stateColors[1], StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    pathData = "M535.153,79.981L492.104,18.92c-2.787-3.953,0.026-9.42,4.847-9.42h86.098c4.821,0,7.635,5.467,4.847,9.42l-43.049,61.061C542.48,83.34,537.52,83.34,535.153,79.981z";
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Triangle right.
                using (SKPaint paint = new SKPaint() { Color = _stateColors[2], StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    pathData = "M998.019,535.153l61.061-43.049c3.953-2.787,9.42,0.026,9.42,4.847v86.098c0,4.821-5.467,7.635-9.42,4.847l-61.061-43.049C994.66,542.48,994.66,537.52,998.019,535.153z";
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }

                // Picks the first missing sample in the order Sample9, Sample12, Sample3 and maps
                // it to -90, 0 or 90. If all three are present or there is no calculation, the
                // value stays 1, which matches none of Blink's cases. For example, with Sample9
                // present and Sample12 missing, it becomes 0.
                double angleStep = 1;
                if (solmedexCalculation != null)
                {
                    if (solmedexCalculation.Sample9 == null)
                    {
                        angleStep = -90.0;
                    }
                    else if (solmedexCalculation.Sample12 == null)
                    {
                        angleStep = 0.0;
                    }
                    else if (solmedexCalculation.Sample3 == null)
                    {
                        angleStep = 90.0;
                    }
                }
                // Blink runs before the rotation, so the triangle outlines stay fixed and only
                // what follows turns.
                Blink(canvas, info, angleStep, state);

                // Turns the canvas about (540, 540). With y pointing down, a positive angle turns
                // clockwise, so the parts drawn above the centre point right at 90 and left at
                // -90, towards the matching triangles.
                canvas.RotateDegrees((float)angle, Width / 2f, Height / 2f);

                // A part of pyramid.
                pathData = "M611,346H469V137.062C469,119.907,482.83,106,499.891,106h80.217C597.169,106,611,119.907,611,137.062V346z";
                // Drawn after the rotation, so these shapes sit above the centre at angle 0 and
                // swing with the angle.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#1C75BC"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Rectangle.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#0082C6"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    // This rectangle spans x 471 to 609 and y 280 to 344, inside the 469 to 611
                    // width of the shape above and above its bottom at 346.
                    canvas.DrawRect(471, 280, 138, 64, paint);
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    canvas.DrawRect(471, 280, 138, 64, paint);
                }
                // Base lower.
                using (SKPaint paint = new SKPaint() { Color = SKColor.Parse("#BCBEC0"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(469, 371.5f, 142, 29, paint);
                }
                using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    canvas.DrawRect(469, 371.5f, 142, 29, paint);
                }
            }
        }
        /// <summary>
        /// Strokes all three triangles in black over their current fill. When state is true, it
        /// then strokes one of them in white, chosen by angleStep: -90 left, 0 up, 90 right.
        /// Because the black outlines are redrawn first on every call, alternating state across
        /// calls switches the chosen outline between white and black.
        /// </summary>
        static void Blink(SKCanvas canvas, SKImageInfo info, double angleStep, bool state)
        {
            string pathData = string.Empty;
            using (SKPaint paint = new SKPaint() { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Stroke })
            {
                // Triangle left.
                pathData = "M81.981,544.847L20.92,587.896c-3.953,2.787-9.42-0.026-9.42-4.847v-86.098c0-4.821,5.467-7.634,9.42-4.847l61.061,43.049C85.34,537.52,85.34,542.48,81.981,544.847z";
                using (SKPath path = SKPath.ParseSvgPathData(pathData))
                {
                    canvas.DrawPath(path, paint);
                }
                // Triangle right.
                pathData = "M998.019,535.153l61.061-43.049c3.953-2.787,9.42,0.026,9.42,4.847v86.098c0,4.821-5.467,7.635-9.42,4.847l-61.061-43.049C994.66,542.48,994.66,537.52,998.019,535.153z";
                using (SKPath path = SKPath.ParseSvgPathData(pathData))
                {
                    canvas.DrawPath(path, paint);
                }
                // Triangle up.
                pathData = "M535.153,79.981L492.104,18.92c-2.787-3.953,0.026-9.42,4.847-9.42h86.098c4.821,0,7.635,5.467,4.847,9.42l-43.049,61.061C542.48,83.34,537.52,83.34,535.153,79.981z";
                using (SKPath path = SKPath.ParseSvgPathData(pathData))
                {
                    canvas.DrawPath(path, paint);
                }
            }

            if (state)
            {
                // A marker's path is set below only when angleStep prompts one; else nothing is
                // outlined in white.
                pathData = string.Empty;
                // These are exact comparisons; DrawModel only ever passes -90, 0, 90 or 1.
                if (angleStep == -90.0) // leftTriangle.
                {
                    pathData = "M81.981,544.847L20.92,587.896c-3.953,2.787-9.42-0.026-9.42-4.847v-86.098c0-4.821,5.467-7.634,9.42-4.847l61.061,43.049C85.34,537.52,85.34,542.48,81.981,544.847z";
                }
                if (angleStep == 0.0) // upTriangle.
                {
                    pathData = "M535.153,79.981L492.104,18.92c-2.787-3.953,0.026-9.42,4.847-9.42h86.098c4.821,0,7.635,5.467,4.847,9.42l-43.049,61.061C542.48,83.34,537.52,83.34,535.153,79.981z";
                }
                if (angleStep == 90.0) // rightTriangle.
                {
                    pathData = "M998.019,535.153l61.061-43.049c3.953-2.787,9.42,0.026,9.42,4.847v86.098c0,4.821-5.467,7.635-9.42,4.847l-61.061-43.049C994.66,542.48,994.66,537.52,998.019,535.153z";
                }
                // Same width as the black outline, so the white stroke covers it along the same
                // path.
                using (SKPaint paint = new SKPaint() { Color = SKColors.White, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(pathData))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
            }
        }
        /// <summary>
        /// Draw Triangle on specific angle step.
        /// </summary>
        public static void BlinkTriangle(SKCanvas canvas, SKImageInfo info, double angleStep, bool state)
        {
            // Does not clear the canvas, so the outlines are drawn over whatever is already there.
            lock (_locker)
            {
                // Same fit-to-view scale as DrawModel, multiplied onto the canvas's existing
                // matrix.
                float scale = Math.Min(info.Width / Width, info.Height / Height);
                canvas.Scale(scale);
                Blink(canvas, info, angleStep, state);
            }
        }
    }
}
