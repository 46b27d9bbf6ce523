/*
 * Draws a fixed, single-colour side-profile figure and three labelled dimensions onto a SkiaSharp
 * canvas. All coordinates are in a 460×300 design space that is scaled to fit the target surface.
 * The figure outline is drawn first in blue with thick and medium strokes. Black extension lines,
 * dimension lines and arrowheads follow. Finally the three supplied distances are printed above
 * the dimension segments as whole numbers.
 */
using System;
using SkiaSharp;

namespace CallaRen
{
    public static class SolmedexModelProfile
    {
        /// <summary>
        /// Design-space width and height that every hard-coded coordinate below assumes; changing
        /// them rescales the whole drawing without moving any shape relative to the others.
        /// </summary>
        public static float Width { get; } = 460;
        public static float Height { get; } = 300;

        /// <summary>
        /// The canvas transform is changed by Scale and never saved or restored, so callers that
        /// reuse the canvas after this returns keep the scaled matrix.
        /// </summary>
        public static void DrawModel(SKCanvas canvas, SKImageInfo info, double distance0, double distance1, double distance2)
        {
            // Taking the smaller of the two axis ratios keeps the aspect ratio and makes the whole
            // figure fit; for a 920×300 surface the ratios are 2 and 1, so ratio is 1 and the
            // figure fills the height with spare width on the right.
            float ratio = Math.Min(info.Width / Width, info.Height / Height);
            canvas.Scale(ratio);
            canvas.Clear();
            var color = SKColor.Parse("#1C75BC");
            // Thick 6-unit stroke with round joins for the main outline shapes; everything is
            // stroked, never filled.
            using (var paint = new SKPaint { Color = color, StrokeWidth = 6, StrokeMiter = 10f, StrokeJoin = SKStrokeJoin.Round, IsStroke = true, IsAntialias = true })
            {
                //前线
                canvas.DrawRect(127, 131, 103, 38, paint);

                //后线
                string svgPath = "M409.512,219.878 c-1.652,0.738-3.474,1.122-5.321,1.122H273l-0.286-0.001c-10.827-0.042-14.169-3.265-23.368-8.364 c-1.666-0.923-10.632-1.457-12.737-1.457l-6.61,0V94.214l1.25,0c7.573,0,16.784-4.626,19.477-10.885 c1.161-2.7,3.01-5.122,5.602-6.858l0.95-0.636C262.019,72.661,267.6,71,273.335,71c26.036,0,75.876,0,110.913,0 c14.608,0,28.647,5.025,39.213,14.03L429,89.75h5.75c6.213,0,11.25,4.497,11.25,10.045v102.009c0,5.178-4.701,9.375-10.5,9.375H429 L409.512,219.878z";
                // Each parsed path is disposed right after drawing because SKPath holds native
                // memory.
                using (var skPath = SKPath.ParseSvgPathData(svgPath))
                {
                    canvas.DrawPath(skPath, paint);
                }

                //方向盘
                canvas.DrawRect(92.5f, 113.5f, 34, 75, paint);

                //中间挡风玻璃
                svgPath = "M153,65l0,16H25V24.75 c0-3.728,3.022-6.75,6.75-6.75H170.5c3.038,0,5.5,2.462,5.5,5.5V65L153,65z";
                using (var skPath = SKPath.ParseSvgPathData(svgPath))
                {
                    canvas.DrawPath(skPath, paint);
                }



                //中线
                canvas.DrawRect(12, 94, 142, 0, paint);

                //车底盘
                svgPath = "M424,231H252c-1.933,0-3.5-1.567-3.5-3.5V217h7.644l13.356,5h68h69l10.5-5h10.5v10.5C427.5,229.433,425.933,231,424,231z";
                using (var skPath = SKPath.ParseSvgPathData(svgPath))
                {
                    canvas.DrawPath(skPath, paint);
                }
            }

            // Medium 4-unit stroke for the two groups of parallel hatch lines; no StrokeJoin is
            // set here, so the paint's default applies.
            using (var paint = new SKPaint()
            {
                Color = color,
                StrokeWidth = 4,
                StrokeMiter = 10f,
                IsStroke = true,
                IsAntialias = true
            })
            {

                /* 机翼 */
                canvas.DrawLine(261, 80, 407, 80, paint);//最上

                // The horizontal bars step down by roughly 13.4 units each and their left ends
                // move in and out to follow the curved left edge of the outline path above.
                canvas.DrawLine(251.5f, 93.5f, 420.5f, 93.5f, paint);

                canvas.DrawLine(248, 106.714f, 427, 106.714f, paint);

                canvas.DrawLine(244.5f, 120, 427, 120, paint);

                canvas.DrawLine(241, 133.5f, 435, 133.5f, paint);

                canvas.DrawLine(241, 146, 435, 146, paint);

                canvas.DrawLine(241, 160, 435, 160, paint);

                canvas.DrawLine(244.5f, 173.679f, 427, 173.679f, paint);

                canvas.DrawLine(248, 187, 427, 187, paint);

                canvas.DrawLine(251.5f, 200.5f, 420.5f, 200.5f, paint);

                canvas.DrawLine(262.5f, 213, 412.5f, 213, paint);//最底

                /* 尾翼 */
                canvas.DrawLine(32.34f, 66.514f, 77, 25.5f, paint);

                // These diagonal hatch lines share the top y of 25.5 and are spaced 20 units apart
                // along it, matching the upper edge of the windscreen path.
                canvas.DrawLine(48, 70.5f, 97, 25.5f, paint);

                canvas.DrawLine(68, 70.5f, 117, 25.5f, paint);

                canvas.DrawLine(86.34f, 72.024f, 137, 25.5f, paint);

                canvas.DrawLine(32.34f, 48.147f, 57, 25.5f, paint);

                canvas.DrawLine(106.34f, 72.024f, 157, 25.5f, paint);

                canvas.DrawLine(126.5f, 72.024f, 168.997f, 32.997f, paint);

                canvas.DrawLine(32.34f, 29.953f, 37.189f, 25.5f, paint);
            }


            // The two small rectangles are centred on x = 274 and x = 408 (270 + 8/2, 404 + 8/2),
            // the same x as the extension lines drawn below them.
            using (var paint = new SKPaint()
            {
                Color = color,
                StrokeWidth = 6,
                StrokeMiter = 10f,
                IsStroke = true,
                IsAntialias = true
            })
            {

                canvas.DrawRect(270, 231.25f, 8, 18.174f, paint);

                canvas.DrawRect(404, 231.25f, 8, 18.174f, paint);

            }

            // Thin black pen shared by the extension lines, dimension lines and arrowhead
            // outlines.
            using (var paint = new SKPaint())
            {
                paint.Color = SKColors.Black;
                paint.StrokeWidth = 2;
                paint.StrokeMiter = 10.0f;
                paint.IsStroke = true;
                paint.IsAntialias = true;
                // Vertical extension lines at x = 176, 274, 408 and 92 all end at y = 288.5, just
                // below the dimension baseline at y = 280.
                canvas.DrawLine(176, 70.5f, 176, 288.5f, paint);

                canvas.DrawLine(274, 255, 274, 288.5f, paint);

                canvas.DrawLine(408, 255, 408, 288.5f, paint);

                canvas.DrawLine(92, 194.5f, 92, 288.5f, paint);

                // Each dimension line stops about 4 units short of the extension lines on both
                // sides, e.g. 95.919 to 172.581 between x = 92 and x = 176, leaving room for the
                // arrowheads.
                canvas.DrawLine(95.919f, 280, 172.581f, 280, paint);

                canvas.DrawLine(180.169f, 280, 269.831f, 280, paint);

                canvas.DrawLine(278.169f, 280, 403.831f, 280, paint);

                // Arrowhead outline as a closed polyline; Polygon mode joins consecutive points
                // and the repeated first point closes the shape, with its tip at x = 93.75
                // pointing left toward the line at x = 92.
                var points = new[]
                {
                    new SKPoint(102.546f,288.18f),
                    new SKPoint(103.91f,286.715f),
                    new SKPoint(96.687f,280.002f),
                    new SKPoint(103.91f,273.287f),
                    new SKPoint(102.546f,271.822f),
                    new SKPoint(93.75f,280.002f),
                    new SKPoint(102.546f,288.18f)//1
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);


                // Arrowheads come in mirrored pairs, one at each end of a dimension segment, so
                // each segment's ends are marked by two of them.
                points = new[]
                {
                    new SKPoint(165.954f,288.18f),
                    new SKPoint(164.59f,286.715f),
                    new SKPoint(171.813f,280.002f),
                    new SKPoint(164.59f,273.287f),
                    new SKPoint(165.954f,271.822f),
                    new SKPoint(174.75f,280.002f),
                    new SKPoint(165.954f,288.18f)//2
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);


                points = new[]
                {
                    new SKPoint(186.796f,288.18f),
                    new SKPoint(188.16f,286.715f),
                    new SKPoint(180.937f,280.002f),
                    new SKPoint(188.16f,273.287f),
                    new SKPoint(186.796f,271.822f),
                    new SKPoint(178f,280.002f),
                    new SKPoint(186.796f,288.18f)//3
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);


                points = new[]
                {
                    new SKPoint(263.204f,288.18f),
                    new SKPoint(261.84f,286.715f),
                    new SKPoint(269.063f,280.002f),
                    new SKPoint(261.84f,273.287f),
                    new SKPoint(263.204f,271.822f),
                    new SKPoint(272f,280.002f),
                    new SKPoint(263.204f,288.18f)//4
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);


                points = new[]
                {
                    new SKPoint(284.796f,288.18f),
                    new SKPoint(286.16f,286.715f),
                    new SKPoint(278.937f,280.002f),
                    new SKPoint(286.16f,273.287f),
                    new SKPoint(284.796f,271.822f),
                    new SKPoint(276f,280.002f),
                    new SKPoint(284.796f,288.18f)//5
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);

                points = new[]
                {
                    new SKPoint(397.204f,288.18f),
                    new SKPoint(395.84f,286.715f),
                    new SKPoint(403.063f,280.002f),
                    new SKPoint(395.84f,273.287f),
                    new SKPoint(397.204f,271.822f),
                    new SKPoint(406f,280.002f),
                    new SKPoint(397.204f,288.18f)//6
                };
                canvas.DrawPoints(SKPointMode.Polygon, points, paint);
            }


            // StrokeAndFill with a 1-unit stroke makes the glyphs slightly bolder than a plain
            // fill.
            using (var p = new SKPaint()
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = SKColors.Black,
                StrokeWidth = 1,
                IsAntialias = true,
                IsLinearText = true,
                TextSize = 18,
                TextAlign = SKTextAlign.Left
            })
            {
                // The "0." format rounds to a whole number with no decimal point, so 123.6 prints
                // as 124; distance2 labels the left segment between x = 92 and 176.
                canvas.DrawText($"{distance2:0.}", 106, 265, p);
                // distance1 labels the middle segment between x = 176 and 274.
                canvas.DrawText($"{distance1:0.}", 191, 265, p);
                // distance0 labels the right segment between x = 274 and 408, so the parameters
                // are written in reverse order from left to right.
                canvas.DrawText($"{distance0:0.}", 289, 265, p);
            }
        }
    }
}
