using SolmedexLibrary;
using Xunit;

namespace Tests
{
    public class SolmedexCalculationTests
    {
        static SolmedexSample Sample(double angle, double channel0, double channel1)
        {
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

            Assert.Equal(5.7391705, r.Horizontal.Angle, 6);
            Assert.Equal(-30, r.Horizontal.Offset, 9);
            Assert.Equal(20, r.Horizontal.Shift0, 9);
            Assert.Equal(30, r.Horizontal.Shift1, 9);
            Assert.True(r.Horizontal.IsAngleOk);
            Assert.True(r.Horizontal.IsOffsetOk);

            Assert.Equal(5.7391705, r.Vertical.Angle, 6);
            Assert.Equal(-31, r.Vertical.Offset, 9);
            Assert.Equal(19, r.Vertical.Shift0, 9);
            Assert.Equal(29, r.Vertical.Shift1, 9);
            Assert.False(r.Vertical.IsOffsetOk);
        }
    }
}
