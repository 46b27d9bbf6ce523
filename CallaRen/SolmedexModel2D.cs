/*
 * Draws a two-dimensional outline model on a SkiaSharp canvas in two variants, each made of a
 * group that slides vertically and a group that turns about a pivot. A public DrawEngine method
 * first sets _angle, _offset and _scale from the side result and the canvas size, and the private
 * drawing methods then read those fields. They must therefore only run after that setup. Transform
 * shifts points by _offset without turning them, while TransformRotate turns them about (_cX, _cY)
 * and ignores _offset; both map model units to pixels.
 */
using SolmedexLibrary;
using SkiaSharp;
using System;

namespace CallaRen
{
    public class SolmedexModel2D
    {
        /// <summary>
        /// Model-space size that the canvas is fitted to; the DrawEngine methods divide the canvas
        /// size by these to get _scale.
        /// </summary>
        const float _width = 180f;
        const float _height = 128f;
        /// <summary>
        /// Added to every model point before scaling, in both Transform and TransformRotate.
        /// </summary>
        const float _offsetX = -40f;
        const float _offsetY = 25f;
        /// <summary>
        /// Pivot that TransformRotate turns points about, compared with x after its shift of 8.
        /// </summary>
        const float _cX = 76f;
        const float _cY = 39f;
        /// <summary>
        /// Model length that Offset is proportioned onto, together with _engineFullLength.
        /// </summary>
        const double _modelLength = 130.0;
        /// <summary>
        /// These fields are overwritten by each DrawEngine call and read by the drawing helpers
        /// during that call.
        /// </summary>
        double _angle = 0.0;
        double _offset = 0.0;
        double _engineFullLength = 0.0;
        double _scale = 1.0;
        /// <summary>
        /// Pixel width of outline strokes; it is not multiplied by _scale, unlike the point
        /// coordinates.
        /// </summary>
        int _strokeWidth = 4;
        //
        public SolmedexModel2D(SolmedexInitialValues initialValues)
        {
            // Sum of the three distances, used as the denominator when mapping Offset into model
            // units.
            _engineFullLength = initialValues.Distance0 + initialValues.Distance1 + initialValues.Distance2;
        }
        public void DrawEngineVertical(SolmedexSideResult sideResult, SKCanvas canvas, SKImageInfo info)
        {
            // Degrees to radians, then times ten, so the drawn turn is ten times the reported
            // angle. For example, 1.5 degrees becomes 0.0262 radians, then 0.262, which is about
            // 15 degrees on screen.
            _angle = sideResult.Angle / 180.0 * Math.PI;
            _angle *= 10.0;
            // Offset is proportioned from the summed distances onto the 130-unit model and then
            // multiplied by ten. With distances summing to 260 and an Offset of 2, this gives 2 *
            // 130 / 260 = 1, then 10 model units. A zero sum yields infinity or NaN from the
            // double division rather than an exception.
            _offset = sideResult.Offset * _modelLength / _engineFullLength;
            _offset *= 10.0;

            // The smaller ratio keeps the whole 180 by 128 area visible; a 720 by 256 canvas gives
            // min(4, 2) = 2. The int sizes divide as floats because the constants are float.
            _scale = Math.Min(info.Width / _width, info.Height / _height);

            // The static part is drawn first, so the movable part lies over it where they overlap.
            DrawStaticPart(canvas);
            DrawMovableVerticalPart(canvas);
        }
        /// <summary>
        /// Movable group for the vertical variant: a dash-dot axis and outlines whose points all
        /// pass through TransformRotate, so they turn with _angle but do not move with _offset.
        /// </summary>
        void DrawMovableVerticalPart(SKCanvas canvas)
        {
            using (SKPath path = new SKPath())
            {
                // The axis lies along y 39, the pivot's y, so the pivot sits on the axis's line
                // and turning keeps the line passing through it.
                path.MoveTo(TransformRotate(89.0, 39.0));
                path.LineTo(TransformRotate(240, 39.0));

                // Dash pattern of 12 on, 6 off, 2 on and 6 off, started 10 units into the pattern.
                // The lengths are in pixels because the canvas itself is never scaled here.
                using (SKPathEffect dash = SKPathEffect.CreateDash(new float[] { 12f, 6f, 2f, 6f }, 10f))
                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = 2f,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = dash,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
            using (SKPath path = new SKPath())
            {
                // Closed rectangles of five points each, ending at their start. Each MoveTo begins
                // a new contour in the same path, so one DrawPath strokes them all.
                path.MoveTo(TransformRotate(98f, 24f));
                path.LineTo(TransformRotate(98f, 54f));
                path.LineTo(TransformRotate(110f, 54f));
                path.LineTo(TransformRotate(110f, 24f));
                path.LineTo(TransformRotate(98f, 24f));

                path.MoveTo(TransformRotate(110f, 29f));
                path.LineTo(TransformRotate(110f, 49f));
                path.LineTo(TransformRotate(118f, 49f));
                path.LineTo(TransformRotate(118f, 29f));
                path.LineTo(TransformRotate(110f, 29f));

                path.MoveTo(TransformRotate(118f, 34f));
                path.LineTo(TransformRotate(118f, 44f));
                path.LineTo(TransformRotate(146f, 44f));
                path.LineTo(TransformRotate(146f, 34f));
                path.LineTo(TransformRotate(118f, 34f));

                path.MoveTo(TransformRotate(146f, 15f));
                path.LineTo(TransformRotate(146f, 64f));
                path.LineTo(TransformRotate(225f, 64f));
                path.LineTo(TransformRotate(225f, 15f));
                path.LineTo(TransformRotate(146f, 15f));

                // Open three-sided shapes below the bottom edge at y 64, left without a closing
                // segment so they join the edge they hang from.
                path.MoveTo(TransformRotate(152f, 64f));
                path.LineTo(TransformRotate(152f, 71f));
                path.LineTo(TransformRotate(169f, 71f));
                path.LineTo(TransformRotate(169f, 64f));

                path.MoveTo(TransformRotate(204f, 64f));
                path.LineTo(TransformRotate(204f, 71f));
                path.LineTo(TransformRotate(221f, 71f));
                path.LineTo(TransformRotate(221f, 64f));

                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = _strokeWidth,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
        }
        /// <summary>
        /// Same setup as DrawEngineVertical; only the movable group drawn afterwards differs.
        /// </summary>
        public void DrawEngineHorizontal(SolmedexSideResult sideResult, SKCanvas canvas, SKImageInfo info)
        {
            _angle = sideResult.Angle / 180.0 * Math.PI;
            _angle *= 10.0;
            _offset = sideResult.Offset * _modelLength / _engineFullLength;
            _offset *= 10.0;

            _scale = Math.Min(info.Width / _width, info.Height / _height);

            DrawStaticPart(canvas);
            DrawMovableHorizontalPart(canvas);
        }
        /// <summary>
        /// Movable group for the horizontal variant: the same axis and rectangles as the vertical
        /// one, with half-circles in place of the open shapes.
        /// </summary>
        void DrawMovableHorizontalPart(SKCanvas canvas)
        {
            using (SKPath path = new SKPath())
            {
                path.MoveTo(TransformRotate(89.0, 39.0));
                path.LineTo(TransformRotate(240, 39.0));

                using (SKPathEffect dash = SKPathEffect.CreateDash(new float[] { 12f, 6f, 2f, 6f }, 10f))
                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = 2f,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = dash,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
            using (SKPath path = new SKPath())
            {
                path.MoveTo(TransformRotate(98f, 24f));
                path.LineTo(TransformRotate(98f, 54f));
                path.LineTo(TransformRotate(110f, 54f));
                path.LineTo(TransformRotate(110f, 24f));
                path.LineTo(TransformRotate(98f, 24f));

                path.MoveTo(TransformRotate(110f, 29f));
                path.LineTo(TransformRotate(110f, 49f));
                path.LineTo(TransformRotate(118f, 49f));
                path.LineTo(TransformRotate(118f, 29f));
                path.LineTo(TransformRotate(110f, 29f));

                path.MoveTo(TransformRotate(118f, 34f));
                path.LineTo(TransformRotate(118f, 44f));
                path.LineTo(TransformRotate(146f, 44f));
                path.LineTo(TransformRotate(146f, 34f));
                path.LineTo(TransformRotate(118f, 34f));

                path.MoveTo(TransformRotate(146f, 15f));
                path.LineTo(TransformRotate(146f, 64f));
                path.LineTo(TransformRotate(225f, 64f));
                path.LineTo(TransformRotate(225f, 15f));
                path.LineTo(TransformRotate(146f, 15f));

                // Angles 0 to 180 have positive sine and canvas y grows downward, so these arcs of
                // radius 8 lie below the edge at y 64.
                GetSector(path, 160f, 64f, 8f, 0, 180);
                GetSector(path, 212f, 64f, 8f, 0, 180);

                // Angles -180 to 0 give negative sine, so these arcs lie above the top edge at y
                // 15.
                GetSector(path, 160f, 15f, 8f, -180, 0);
                GetSector(path, 212f, 15f, 8f, -180, 0);

                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = _strokeWidth,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
        }
        /// <summary>
        /// Appends an open arc to path as segments one degree apart, from startAngle up to but
        /// excluding stopAngle. For 0 to 180 that is 180 points ending at 179 degrees. The first
        /// point starts a new contour, and every point passes through TransformRotate, so the arc
        /// turns with the movable group. When startAngle is not below stopAngle, nothing is added.
        /// </summary>
        void GetSector(SKPath path, float cX, float cY, float r, double startAngle, double stopAngle)
        {
            float x = 0f;
            float y = 0f;
            for (double angle = startAngle; angle < stopAngle; angle++)
            {
                double a = (Math.PI) * (angle) / 180.0;
                x = cX + r * (float)(Math.Cos(a));
                y = cY + r * (float)(Math.Sin(a));
                // The exact comparison holds because the loop variable equals startAngle unchanged
                // on the first pass.
                if (angle == startAngle)
                {
                    path.MoveTo(TransformRotate(x, y));
                }
                else
                {
                    path.LineTo(TransformRotate(x, y));
                }
            }
        }
        void DrawBorder(SKCanvas canvas)
        {
            using (SKPath path = new SKPath())
            {
                path.MoveTo(1f, 1f);
                path.LineTo(1f, (_height * (float)_scale) - 1f);
                path.LineTo(_width * (float)_scale - 1f, (_height * (float)_scale) - 1f);
                path.LineTo(_width * (float)_scale - 1f, 1f);
                path.LineTo(1f, 1f);

                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = 2f,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
        }
        /// <summary>
        /// Fixed group of a dash-dot axis and three rectangles mapped by Transform, so it moves up
        /// or down with _offset but never turns.
        /// </summary>
        void DrawStaticPart(SKCanvas canvas)
        {
            using (SKPath path = new SKPath())
            {
                // Model x 13 maps to (13 - 40) * _scale, a negative pixel x, so the line begins
                // outside the left edge of the canvas.
                path.MoveTo(Transform(13.0, 39.0));
                path.LineTo(Transform(81.0, 39.0));

                using (SKPathEffect dash = SKPathEffect.CreateDash(new float[] { 12f, 6f, 2f, 6f }, 10f))
                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = 2f,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = dash,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
            using (SKPath path = new SKPath())
            {
                path.MoveTo(Transform(25f, 34f));
                path.LineTo(Transform(25f, 44f));
                path.LineTo(Transform(53f, 44f));
                path.LineTo(Transform(53f, 34f));
                path.LineTo(Transform(25f, 34f));

                path.MoveTo(Transform(53f, 29f));
                path.LineTo(Transform(53f, 49f));
                path.LineTo(Transform(61f, 49f));
                path.LineTo(Transform(61f, 29f));
                path.LineTo(Transform(53f, 29f));

                path.MoveTo(Transform(61f, 24f));
                path.LineTo(Transform(61f, 54f));
                path.LineTo(Transform(73f, 54f));
                path.LineTo(Transform(73f, 24f));
                path.LineTo(Transform(61f, 24f));

                using (SKPaint paint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = SKColors.Black,
                    StrokeWidth = _strokeWidth,
                    IsAntialias = true,
                })
                {
                    canvas.DrawPath(path, paint);
                }
            }
        }
        /// <summary>
        /// Maps a model point to pixels by adding the fixed offsets plus _offset on y, then
        /// multiplying by _scale. With _scale 2 and _offset 10, (61, 24) becomes ((61 - 40) * 2,
        /// (24 + 25 + 10) * 2) = (42, 118).
        /// </summary>
        SKPoint Transform(double x, double y)
        {
            double xScaled = (x + _offsetX) * _scale;
            double yScaled = (y + _offsetY + _offset) * _scale;

            return new SKPoint((float)xScaled, (float)yScaled);
        }
        /// <summary>
        /// Maps a model point to pixels after turning it by -_angle about (_cX, _cY). Because
        /// canvas y points down, a positive _angle turns the shape counter-clockwise on screen.
        /// </summary>
        SKPoint TransformRotate(double x, double y)
        {
            // Shifts x left by 8 before rotating, so model point (84, 39) lands on the pivot,
            // stays fixed at any angle and maps to (36 * _scale, 64 * _scale).
            x -= 8;

            double xRotate = _cX + ((x - _cX) * Math.Cos(-_angle) - (y - _cY) * Math.Sin(-_angle));
            double yRotate = _cY + ((y - _cY) * Math.Cos(-_angle) + (x - _cX) * Math.Sin(-_angle));

            double xScaled = (xRotate + _offsetX) * _scale;
            double yScaled = (yRotate + _offsetY) * _scale;

            return new SKPoint((float)xScaled, (float)yScaled);
        }
    }
}
