/*
 * Paints a fixed result diagram with SkiaSharp, with every coordinate in a 1080 by 1080 design
 * space that one uniform scale maps onto the target surface. The drawing runs straight through one
 * method in painter's order. First come the backdrop shapes and two static groups of rectangles,
 * then four pass/fail marks and four text readouts taken from the result. After that comes an
 * upper group of rectangles, drawn under a tilt and shift that are reversed once it is done. Last
 * comes a lower group, drawn under a tilt and shift that are left in place. Besides reading label
 * strings from Resource, the only state touched is the canvas: its pixels and its matrix.
 */
using SkiaSharp;
using System;

namespace CallaRen
{
    /// <summary>
    /// Holds no per-call state apart from the two design dimensions, so each call works only on the
    /// canvas and the values passed to it.
    /// </summary>
    public static class SolmedexModelResult
    {
        /// <summary>
        /// Design width in the same units as every coordinate below; DrawResult divides the target
        /// width by it when choosing the scale.
        /// </summary>
        public static float Width { get; } = 1080;

        /// <summary>
        /// Design height, paired with Width in the Math.Min of the scale so the square layout keeps
        /// its proportions on any surface shape.
        /// </summary>
        public static float Height { get; } = 1080;

        /// <summary>
        /// Draws the whole result diagram in the fixed 1080 by 1080 design space onto the given
        /// canvas. The canvas keeps the scale from this method after it returns. When the
        /// horizontal values are non-zero, it also keeps the horizontal tilt and shift. solmedexResult
        /// and its Vertical and Horizontal parts are read without null checks.
        /// </summary>
        public static void DrawResult(SKCanvas canvas, SKImageInfo info, SolmedexLibrary.SolmedexResult solmedexResult, string unitsAngle = "°", string unitsOffset = "default")
        {
            // Only the exact string "default" is replaced. Null, an empty string or any other text
            // is printed as given after the two offset values.
            if (unitsOffset == "default")
            {
                unitsOffset = Resource.Mkm;
            }

            // Clear with no color resets every pixel to transparent so no earlier frame shows
            // through. It does not reset the matrix, so a canvas that arrives already transformed
            // stays transformed under everything below.
            canvas.Clear();
            // info.Width is an int divided by a float property, so the division is done in
            // floating point. The smaller ratio wins so the whole square fits. A 540 by 800
            // surface gives Math.Min(0.5, 0.741) = 0.5, and the diagram fills the top-left 540 by
            // 540 with no centring. Scale multiplies any matrix the canvas already has rather than
            // replacing it, and a zero width or height gives a scale of zero.
            canvas.Scale(Math.Min(info.Width / Width, info.Height / Height));

            // svgString is reassigned before each new outline and then read by the fill and stroke
            // passes that follow, so at any draw call its value is the last assignment above that
            // call.
            string svgString;
            {
                // Every shape below uses the same two-pass pattern: a fill paint first, then a
                // black stroke of the same geometry. The outline is therefore painted over the
                // fill. Swapping the passes would let the fill cover the inner half of each 2-unit
                // stroke.
                svgString = "M952.899,37.75H312.385c-9.296,0-16.832,7.536-16.832,16.832v377.259c0,9.296,7.536,16.832,16.832,16.832h640.514c9.296,0,16.832-7.536,16.832-16.832V54.582C969.732,45.286,962.195,37.75,952.899,37.75z";
                // IsStroke and Style set the same paint property, and the initializer assigns them
                // in order. In every paint here that sets both they agree, so the later Style
                // value is the one in effect. On fill paints StrokeWidth and StrokeMiter have no
                // visible effect.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // The same string is parsed again into a second SKPath for the outline. Each
                // parsed path and paint is disposed at the end of its using block, so none
                // outlives a single draw call.
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#BCBEC0"), StrokeWidth = 1, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    // DrawRect takes left, top, width and height, so this band runs from x 8.497
                    // to 921.497 (8.497 + 913) and from y 883.504 to 968.191 (883.504 + 84.687).
                    canvas.DrawRect(8.497f, 883.504f, 913f, 84.687f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 1, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(8.497f, 883.504f, 913f, 84.687f, paint);
                }
                svgString = "M1063.997,477.041H252.155c-12.57,0-24.147,6.835-30.219,17.842L8.22,882.293h911.968L1063.997,477.041z";
                using (var paint = new SKPaint { Color = SKColor.Parse("#A7A9AB"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // This outline's own coordinates meet the band's right edge (921.495 against
                // 921.497) and its bottom (968.192 against 968.191). Resizing the band means
                // editing this string to keep them touching.
                svgString = "M1057.418,580.496L921.495,968.192v-84.687l142.503-406.463v64.8C1063.997,555.005,1061.773,568.074,1057.418,580.496z";
                using (var paint = new SKPaint { Color = SKColor.Parse("#BCBEC0"), StrokeWidth = 1, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 1, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // This outline is filled white and stroked here, then stroked once more after the
                // six static rectangles below are painted.
                svgString = "M949.637,510.818H311.824c-9.609,0-18.391,5.438-22.674,14.04l-140.31,281.828c-4.589,9.217,2.115,20.044,12.411,20.044h671.054c10.52,0,19.945-6.503,23.679-16.338l106.614-280.788C966.043,520.531,959.341,510.818,949.637,510.818z";
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // The three rectangles of this group sit side by side with shared edges: 279 + 68
                // = 347, 347 + 19 = 366 and 366 + 31 = 397. Their vertical centres are 701, 702
                // and 701. They are drawn before any transform is applied, so their position never
                // depends on the result values.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(347f, 676.5f, 19f, 49f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(347f, 676.5f, 19f, 49f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(366f, 665.5f, 31f, 73f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(366f, 665.5f, 31f, 73f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(279f, 688.5f, 68f, 25f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(279f, 688.5f, 68f, 25f, paint);
                }
                // The same three-rectangle group again, moved 64 units right and 380 up (411
                // against 347, 296.5 against 676.5). It is also drawn before any transform and
                // stays fixed.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(411f, 296.5f, 19f, 49f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(411f, 296.5f, 19f, 49f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(430f, 285.5f, 31f, 73f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(430f, 285.5f, 31f, 73f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(343f, 308.5f, 68f, 25f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(343f, 308.5f, 68f, 25f, paint);
                }


                // Strokes the outline from above a second time, with no fill, after the six static
                // rectangles. The black edge is painted over them wherever they reach it, while
                // the rectangles stay visible inside.
                svgString = "M949.637,510.818H311.824c-9.609,0-18.391,5.438-22.674,14.04l-140.31,281.828c-4.589,9.217,2.115,20.044,12.411,20.044h671.054c10.52,0,19.945-6.503,23.679-16.338l106.614-280.788C966.043,520.531,959.341,510.818,949.637,510.818z";
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Each of the four marks depends on one boolean. True draws a green stroked path;
                // false draws a red cross of two diagonals in the same area. Both use StrokeWidth
                // 5.
                if (solmedexResult.Vertical.IsAngleOk)
                {
                    svgString = "M851.357,89.431c4.635,7.103,9.269,14.205,13.904,21.308c0.287-5.321,3.589-10.07,6.788-14.543c6.18-8.641,12.683-17.572,22.394-22.936";
                    using (var paint = new SKPaint { Color = SKColor.Parse("#006838"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawPath(path, paint);
                        }
                    }
                }
                else
                {
                    // The cross is two lines between opposite corners of a box about 35.7 units on
                    // each side, from (848.605, 76.158) to (884.29, 111.842).
                    using (var paint = new SKPaint { Color = SKColor.Parse("#BE1E2D"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawLine(848.605f, 76.158f, 884.29f, 111.842f, paint);
                            canvas.DrawLine(884.29f, 76.158f, 848.605f, 111.842f, paint);
                        }
                    }
                }
                // Offset row: the check is the angle row's path moved down by 42 units (131.431
                // against 89.431), and the cross is the angle row's cross moved down by 45
                // (121.158 against 76.158).
                if (solmedexResult.Vertical.IsOffsetOk)
                {
                    svgString = "M851.357,131.431c4.635,7.103,9.269,14.205,13.904,21.308c0.287-5.321,3.589-10.07,6.788-14.543c6.18-8.641,12.683-17.572,22.394-22.936";
                    using (var paint = new SKPaint { Color = SKColor.Parse("#006838"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawPath(path, paint);
                        }
                    }
                }
                else
                {
                    using (var paint = new SKPaint { Color = SKColor.Parse("#BE1E2D"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawLine(848.605f, 121.158f, 884.29f, 156.842f, paint);
                            canvas.DrawLine(884.29f, 121.158f, 848.605f, 156.842f, paint);
                        }
                    }
                }
                // The horizontal rows reuse the same check shape, starting at x 844.904 instead of
                // 851.357. Their crosses also start at x 844.904, so in these rows the check and
                // the cross share their starting x.
                if (solmedexResult.Horizontal.IsAngleOk)
                {
                    svgString = "M844.904,541.681c4.635,7.103,9.269,14.205,13.904,21.308c0.287-5.321,3.589-10.07,6.788-14.543c6.18-8.641,12.683-17.572,22.394-22.936";
                    using (var paint = new SKPaint { Color = SKColor.Parse("#006838"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawPath(path, paint);
                        }
                    }
                }
                else
                {
                    using (var paint = new SKPaint { Color = SKColor.Parse("#BE1E2D"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawLine(844.904f, 525.647f, 880.589f, 561.332f, paint);
                            canvas.DrawLine(880.589f, 525.647f, 844.904f, 561.332f, paint);
                        }
                    }
                }
                // Spacing here follows the vertical rows: the check moves down by 42 (583.681
                // against 541.681) and the cross by 45 (570.647 against 525.647).
                if (solmedexResult.Horizontal.IsOffsetOk)
                {
                    svgString = "M844.904,583.681c4.635,7.103,9.269,14.205,13.904,21.308c0.287-5.321,3.589-10.07,6.788-14.543c6.18-8.641,12.683-17.572,22.394-22.936";
                    using (var paint = new SKPaint { Color = SKColor.Parse("#006838"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawPath(path, paint);
                        }
                    }
                }
                else
                {
                    using (var paint = new SKPaint { Color = SKColor.Parse("#BE1E2D"), StrokeWidth = 5, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                    {
                        using (SKPath path = SKPath.ParseSvgPathData(svgString))
                        {
                            canvas.DrawLine(844.904f, 570.647f, 880.589f, 606.332f, paint);
                            canvas.DrawLine(880.589f, 570.647f, 844.904f, 606.332f, paint);
                        }
                    }
                }
                // Вертикальный Угол
                using (var paint = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = SKColor.Parse("#000000"), StrokeWidth = 1, IsAntialias = true, IsLinearText = true, TextSize = 36, TextAlign = SKTextAlign.Left })
                {
                    // {1:0.00} prints the angle with exactly two rounded decimals, so 1.234 prints
                    // as 1.23 and 2 as 2.00. string.Format here uses the current culture, so the
                    // decimal separator may be a comma. The baseline works out to y 105 (113.64 −
                    // 8.64). StrokeAndFill with width 1 outlines each glyph as well as filling it,
                    // so the text is slightly heavier than fill alone.
                    canvas.DrawText(string.Format("{0} {1:0.00} {2}", Resource.VAngle, solmedexResult.Vertical.Angle, unitsAngle), 315, 113.64f - 8.64f, paint);
                }
                // Вертикальное смещение
                using (var paint = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = SKColor.Parse("#000000"), StrokeWidth = 1, IsAntialias = true, IsLinearText = true, TextSize = 36, TextAlign = SKTextAlign.Left })
                {
                    // {1:0.} prints a whole number: the trailing point has no digits after it and
                    // is not shown, so an offset of 12.6 prints as 13 and −3.4 as −3. The baseline
                    // is y 151, 46 units below the angle line.
                    canvas.DrawText(string.Format("{0} {1:0.} {2}", Resource.VOffset, solmedexResult.Vertical.Offset, unitsOffset), 315, 159.64f - 8.64f, paint);
                }
                // Горизонтальный Угол
                using (var paint = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = SKColor.Parse("#000000"), StrokeWidth = 1, IsAntialias = true, IsLinearText = true, TextSize = 36, TextAlign = SKTextAlign.Left })
                {
                    // Same format as the vertical angle, starting 8.5 units further left at x
                    // 306.5. The baseline y 554 is given directly.
                    canvas.DrawText(string.Format("{0} {1:0.00} {2}", Resource.HAngle, solmedexResult.Horizontal.Angle, unitsAngle), 306.5f, 554, paint);
                }
                // Горизонтальное смещение
                using (var paint = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = SKColor.Parse("#000000"), StrokeWidth = 1, IsAntialias = true, IsLinearText = true, TextSize = 36, TextAlign = SKTextAlign.Left })
                {
                    // The baseline y 600 is again 46 units below the angle line above it, the same
                    // spacing as the vertical pair.
                    canvas.DrawText(string.Format("{0} {1:0.} {2}", Resource.HOffset, solmedexResult.Horizontal.Offset, unitsOffset), 306.5f, 600, paint);
                }
                // Only the sign of the value matters. Any positive angle, whether 0.01 or 40,
                // tilts by the same 5 degrees, and exactly zero leaves the group level. A positive
                // angle gives −5, which turns the group counterclockwise on screen about (493,
                // 320). That pivot is 36 units left of the group's leftmost edge at 529.002 and
                // level with its centre line near y 320.
                if (solmedexResult.Vertical.Angle > 0)
                {
                    canvas.RotateDegrees(-5, 493, 320);
                }
                if (solmedexResult.Vertical.Angle < 0)
                {
                    canvas.RotateDegrees(5, 493, 320);
                }
                // The shift is applied after the rotation, so it acts in the rotated frame. When a
                // tilt is present, the 10-unit move runs along the tilted vertical axis rather
                // than straight up. A positive offset moves the group up (y −10) and a negative
                // one moves it down.
                if (solmedexResult.Vertical.Offset > 0)
                {
                    canvas.Translate(0, -10);
                }
                if (solmedexResult.Vertical.Offset < 0)
                {
                    canvas.Translate(0, 10);
                }
                // These six rectangles are the only shapes drawn while the vertical transforms are
                // active. Their edges chain from left to right: 529.002 + 30 = 559.002, which
                // overlaps the next one's 558.85 by 0.152. Then 558.85 + 20 = 578.85, and 578.749
                // + 69.644 = 648.393, where the large rectangle begins.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(558.85f, 294.213f, 20, 50, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(558.85f, 294.213f, 20, 50, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(529.002f, 281.783f, 30, 74.619f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(529.002f, 281.783f, 30, 74.619f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(578.749f, 306.639f, 69.644f, 24.873f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(578.749f, 306.639f, 69.644f, 24.873f, paint);
                }
                // The large rectangle spans y 259.348 to 381.225 (259.348 + 121.877). The two
                // small ones below start at y 381.241 and 381.209, so they hang from its bottom
                // edge.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(648.393f, 259.348f, 196.496f, 121.877f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(648.393f, 259.348f, 196.496f, 121.877f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(663.334f, 381.241f, 42.284f, 17.411f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(663.334f, 381.241f, 42.284f, 17.411f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(792.673f, 381.209f, 42.284f, 17.411f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(792.673f, 381.209f, 42.284f, 17.411f, paint);
                }
                // These apply the opposite translation and then the opposite rotation of the ones
                // above, in the reverse order, before the horizontal part is drawn. They use the
                // same conditions, so the tilt and the shift are only undone when they were
                // applied. Any change to the conditions or amounts above must be mirrored here.
                if (solmedexResult.Vertical.Offset > 0)
                {
                    canvas.Translate(0, 10);
                }
                if (solmedexResult.Vertical.Offset < 0)
                {
                    canvas.Translate(0, -10);
                }
                if (solmedexResult.Vertical.Angle > 0)
                {
                    canvas.RotateDegrees(5, 493, 320);
                }
                if (solmedexResult.Vertical.Angle < 0)
                {
                    canvas.RotateDegrees(-5, 493, 320);
                }
                // The lower group follows the same sign-only rule, pivoting about (428, 700). That
                // point is 36.04 units left of the group's leftmost edge at 464.04 and close to
                // its centre line near y 701.
                if (solmedexResult.Horizontal.Angle > 0)
                {
                    canvas.RotateDegrees(-5, 428, 700);
                }
                if (solmedexResult.Horizontal.Angle < 0)
                {
                    canvas.RotateDegrees(5, 428, 700);
                }
                // As in the upper group, the shift comes after the rotation, so it runs along the
                // tilted horizontal axis when a tilt is present. A positive offset moves the group
                // left (x −10) and a negative one moves it right.
                if (solmedexResult.Horizontal.Offset > 0)
                {
                    canvas.Translate(-10, 0);
                }
                if (solmedexResult.Horizontal.Offset < 0)
                {
                    canvas.Translate(10, 0);
                }
                // Edges chain as in the upper group: 464.04 + 29.749 = 493.789, 493.789 + 19.833 =
                // 513.622, and 513.622 + 69.415 = 583.037, which is one thousandth short of the
                // large rectangle's left edge at 583.038.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(493.789f, 675.758f, 19.833f, 49.582f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(493.789f, 675.758f, 19.833f, 49.582f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(464.04f, 663.399f, 29.749f, 74.373f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(464.04f, 663.399f, 29.749f, 74.373f, paint);
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(513.622f, 688.089f, 69.415f, 24.791f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(513.622f, 688.089f, 69.415f, 24.791f, paint);
                }
                // The large rectangle spans y 640.794 to 762.269 (640.794 + 121.475). The four
                // curves that follow start and end near those two edges: two near the top and two
                // near the bottom.
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    canvas.DrawRect(583.038f, 640.794f, 195.848f, 121.475f, paint);
                }
                using (var paint = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, Style = SKPaintStyle.Stroke, IsAntialias = true })
                {
                    canvas.DrawRect(583.038f, 640.794f, 195.848f, 121.475f, paint);
                }
                // Each of these four paths is open, with no closing command. The fill pass still
                // closes it implicitly with a straight line back to its start, so the white fill
                // covers the area between the curve and that chord. The stroke pass outlines only
                // the curve.
                svgString = "M598.784,640.619c-0.017-11.638,9.404-21.086,21.042-21.103s21.086,9.404,21.103,21.042";
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Drawn with the same fill-then-stroke passes. This curve and the next start near
                // the bottom edge at y 763.273 and 763.089, while the first and last start near
                // the top edge.
                svgString = "M641.107,763.273c0.017,11.638-9.404,21.086-21.042,21.103s-21.086-9.404-21.103-21.042";
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                svgString = "M767.54,763.089c0.017,11.638-9.404,21.086-21.042,21.103s-21.086-9.404-21.103-21.042";
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                // Shapes added after this point would also fall under the horizontal tilt and
                // shift. Anything meant to stay fixed has to go before the horizontal calls or be
                // wrapped in Save and Restore.
                svgString = "M725.218,640.436c-0.017-11.638,9.404-21.086,21.042-21.103s21.086,9.404,21.103,21.042";
                using (var paint = new SKPaint { Color = SKColor.Parse("#FFFFFF"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = false, IsAntialias = true, Style = SKPaintStyle.Fill })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
                using (var paint = new SKPaint { Color = SKColor.Parse("#000000"), StrokeWidth = 2, StrokeMiter = 10, IsStroke = true, IsAntialias = true, Style = SKPaintStyle.Stroke })
                {
                    using (SKPath path = SKPath.ParseSvgPathData(svgString))
                    {
                        canvas.DrawPath(path, paint);
                    }
                }
            }
        }
    }
}
