/*
 * Feeds SolmedexCalculation samples at -90, 0 and 90 degrees and checks each plane's result, the
 * acceptance window of each position, strict tolerances, and the live calculation of a single
 * sample. A calculation needs a model and one sample per position before IsComplete holds and
 * Calculate returns a result.
 */
using SolmedexLibrary;
using Xunit;

namespace Tests
{
    public class SolmedexCalculationTests
    {
        static SolmedexSample Sample(double angle, double channel0, double channel1)
        {
            // Every sample uses 10 for DistanceChannels, so only the angle and the two channel
            // readings vary between samples.
            return new SolmedexSample { Angle = angle, DistanceChannel0 = channel0, DistanceChannel1 = channel1, DistanceChannels = 10 };
        }

        [Fact]
        public void ThreeSamplesGiveShiftsAndAnglesOfBothPlanes()
        {
            var model = new SolmedexInitialValues { Distance0 = 100, Distance1 = 200, Distance2 = 300, AngularError = 6, OffsetError = 30.5 };
            var calculation = new SolmedexCalculation(model);

            Assert.True(calculation.Add(Sample(-90, 3, 2)));
            Assert.True(calculation.Add(Sample(0, 0, 1)));
            Assert.True(calculation.Add(Sample(90, 1, 2)));
            Assert.True(calculation.IsComplete);

            // Tilts of asin(0.1) and asin(-0.1) leave no angle error, so k = l = 0.1; by hand
            // c = -30 and h = 1 - (40 cos a + 300 * 0.1 - (40 cos a + 30 - 32)) = -31.
            var r = calculation.Calculate();

            // 5.7391705 is asin(0.1) in degrees, which is below the angular tolerance of 6.
            Assert.Equal(5.7391705, r.Horizontal.Angle, 6);
            Assert.Equal(-30, r.Horizontal.Offset, 9);
            Assert.Equal(20, r.Horizontal.Shift0, 9);
            Assert.Equal(30, r.Horizontal.Shift1, 9);
            Assert.True(r.Horizontal.IsAngleOk);
            // An offset of -30 has a size below the offset tolerance of 30.5, so it passes.
            Assert.True(r.Horizontal.IsOffsetOk);

            Assert.Equal(5.7391705, r.Vertical.Angle, 6);
            Assert.Equal(-31, r.Vertical.Offset, 9);
            Assert.Equal(19, r.Vertical.Shift0, 9);
            Assert.Equal(29, r.Vertical.Shift1, 9);
            // An offset of -31 exceeds 30.5, so the vertical offset fails.
            Assert.False(r.Vertical.IsOffsetOk);
        }

        [Fact]
        public void EachPositionTakesItsFirstSampleWithinAnOpenWindowAndCompletesWithAModel()
        {
            var calculation = new SolmedexCalculation(new SolmedexInitialValues());

            Assert.False(calculation.Add(null));
            // -87 lies exactly 3 degrees from -90 and is refused, since the window is open. 45 is
            // near no position and is also refused, while -88 is taken.
            Assert.False(calculation.Add(Sample(-87, 1, 1)));
            Assert.False(calculation.Add(Sample(45, 1, 1)));
            Assert.True(calculation.Add(Sample(-88, 1, 1)));
            // The -90 position already holds a sample, so a later one is refused even at the exact
            // angle.
            Assert.False(calculation.Add(Sample(-90, 1, 1)));
            Assert.True(calculation.Add(Sample(2.9, 1, 1)));
            Assert.False(calculation.IsComplete);
            Assert.Null(calculation.Calculate());
            // 92.9 is 2.9 degrees from 90, inside the window, and completes the set of three.
            Assert.True(calculation.Add(Sample(92.9, 1, 1)));
            Assert.True(calculation.IsComplete);

            var withoutModel = new SolmedexCalculation(null);
            foreach (var angle in new[] { -90, 0, 90 })
                withoutModel.Add(Sample(angle, 1, 1));
            // Without a model, one sample at each position is still not enough to complete.
            Assert.False(withoutModel.IsComplete);
        }

        [Fact]
        public void TolerancesAreStrict()
        {
            SolmedexResult Level(double angularError)
            {
                var calculation = new SolmedexCalculation(new SolmedexInitialValues { Distance2 = 300, AngularError = angularError, OffsetError = 0.5 });
                foreach (var angle in new[] { -90, 0, 90 })
                    calculation.Add(Sample(angle, 1, 1));
                return calculation.Calculate();
            }

            // Level channels give angles of exactly 0, which a tolerance of 0 does not take.
            var r = Level(0);

            Assert.Equal((0, false), (r.Horizontal.Angle, r.Horizontal.IsAngleOk));
            Assert.True(r.Horizontal.IsOffsetOk);
            // Any tolerance above the level angle of 0 passes, as 0.01 does here.
            Assert.True(Level(0.01).Horizontal.IsAngleOk);
        }

        [Fact]
        public void ASingleSampleIsWorkedOutOnlyAfterTheFullCalculationAndAtNinetyGivesItsHorizontalSide()
        {
            var model = new SolmedexInitialValues { Distance0 = 100, Distance1 = 200, Distance2 = 300, AngularError = 6, OffsetError = 30.5 };
            var calculation = new SolmedexCalculation(model);
            calculation.Add(Sample(-90, 3, 2));
            calculation.Add(Sample(0, 0, 1));
            calculation.Add(Sample(90, 1, 2));

            // Before the full calculation has run, a single sample gives null.
            Assert.Null(calculation.Calculate(Sample(90, 1, 2)));
            var horizontal = calculation.Calculate().Horizontal;
            // At 90 degrees, the live result repeats the horizontal side of the full result for
            // the same sample.
            var live = calculation.Calculate(Sample(90, 1, 2));

            Assert.Equal(horizontal.Angle, live.Angle, 9);
            Assert.Equal(horizontal.Offset, live.Offset, 9);
            Assert.Equal(horizontal.Shift1, live.Shift1, 9);
        }
    }
}
