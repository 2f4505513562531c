/*
 * Tests four stack controllers (compression, rate, hand position, ventilation), each given a view
 * that records calls instead of drawing. Each test builds a controller over its view, sets limits,
 * feeds values and reads back what the view was told. RecordingView keeps the latest visibility
 * per view method, so one sorted string states all markers on. The rate view calls back into its
 * controller when the needle turns, so its Controller must be set before any value is fed. Worked
 * numbers follow the limits each helper sets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SkiaSharp;
using Xunit;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Model.Enums;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.View;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// 006's four stack controllers, each driving a view that records what it was told to show.
    /// </summary>
    public class ComponentsTests
    {
        /// <summary>
        /// The markers a view was last told to show, by the name of the view method, sorted.
        /// </summary>
        private abstract class RecordingView
        {
            /// <summary>
            /// Keyed by view method name. A later call overwrites an earlier one, so only the
            /// latest state of each marker counts.
            /// </summary>
            private readonly Dictionary<string, bool> _shown = new Dictionary<string, bool>();
            /// <summary>
            /// CallerMemberName fills in the calling interface method, so TopArrow(true) stores
            /// "TopArrow" as true.
            /// </summary>
            protected void Set(bool isVisible, [CallerMemberName] string name = null) => _shown[name] = isVisible;
            /// <summary>
            /// Forgetting every marker makes a view hidden with HideAll show an empty string.
            /// </summary>
            protected void Clear() => _shown.Clear();
            /// <summary>
            /// Sorting makes the result independent of call order: AchievedBottomTarget followed by
            /// ActivateTopTarget reads "AchievedBottomTarget ActivateTopTarget" in either order.
            /// </summary>
            public string Shown => string.Join(" ", _shown.Where(p => p.Value).Select(p => p.Key).OrderBy(n => n));
        }

        private sealed class CompressionView : RecordingView, ICompressionStackView
        {
            /// <summary>
            /// Null until the controller first moves the slider.
            /// </summary>
            public double? Slider;
            /// <summary>
            /// This fixed geometry sets the slider's pixel positions: the bottom target limit at
            /// 48.5 % of 400 is 194.
            /// </summary>
            public double ChildHeight => 400;
            public double StartLimitInPercentage => 0;
            public double BottomTargetLimitInPercentage => 48.5;
            public void ActivateTopTarget(bool isVisible) => Set(isVisible);
            public void ActivateBottomTarget(bool isVisible) => Set(isVisible);
            public void AchievedTopTarget(bool isVisible) => Set(isVisible);
            public void AchievedBottomTarget(bool isVisible) => Set(isVisible);
            public void HistoricTopTarget(bool isVisible) => Set(isVisible);
            public void HistoricBottomTarget(bool isVisible) => Set(isVisible);
            public void TopArrow(bool isVisible) => Set(isVisible);
            public void BottomArrow(bool isVisible) => Set(isVisible);
            public void TooDeepArrow(bool isVisible) => Set(isVisible);
            public void TooDeepBar(bool isVisible) => Set(isVisible);
            public void CompressionSliderVisibility(bool isVisible) => Set(isVisible);
            public void UpdateSliderPosition(double value) => Slider = value;
            public void HideAll() => Clear();
        }

        private sealed class RateView : RecordingView, IRateStackView
        {
            /// <summary>
            /// Must be set before the first value, or RotateNeedleTo has no controller to report
            /// to.
            /// </summary>
            public IRateStackController Controller;
            public double? Angle;

            /// <summary>
            /// As the real view, reports the angle back once the needle has turned.
            /// </summary>
            public void RotateNeedleTo(double angle)
            {
                Angle = angle;
                Controller.OnNeedleRotation(angle);
            }

            public void ActivateTopTarget(bool isVisible) => Set(isVisible);
            public void ActivateBottomTarget(bool isVisible) => Set(isVisible);
            public void ActivateNeedleDot(bool isVisible) => Set(isVisible);
            public void ActivateNeedle(bool isVisible) => Set(isVisible);
            public void ActivateGoodTarget(bool isVisible) => Set(isVisible);
        }

        private sealed class HandView : RecordingView, IHandPositionStackView
        {
            public void ShowGoodHandPosition(bool isVisible) => Set(isVisible);
            public void ShowBadHandPosition(bool isVisible) => Set(isVisible);
        }

        /// <summary>
        /// Not a RecordingView: it counts created bars and keeps every colour set, in order, as
        /// SKColor's hex text.
        /// </summary>
        private sealed class VentilationView : IVentilationStackView
        {
            public int Bars;
            public readonly List<string> Colors = new List<string>();
            public void SetLimitsForBackground(Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions.ILimits limits) { }
            public void CreateVentilationBar() => Bars++;
            public void SetWaveValue(double value) { }
            public void SetBarColorTo(SKColor color) => Colors.Add(color.ToString());
        }

        private sealed class Feedback : IFeedback
        {
            public CompressionStackFeedback CompressionStackFeedback { get; set; }
            public int FeedbackLevel { get; set; }
        }

        private sealed class CompressionComplete : ICompressionComplete
        {
            public bool IncompleteRelease { get; set; }
            public double MaxCompressionDepth { get; set; }
        }

        /// <summary>
        /// Depth in cm: the top band ends at 1.5, the slider runs from 1.5 to 4.5, the bottom target is 5.5 to 6.
        /// </summary>
        private static (CompressionStackController, CompressionView) Compress(params double[] depths)
        {
            var view = new CompressionView();
            var controller = new CompressionStackController(view);
            // Depths below 1 count as no event. The bottom target runs from the lower limit 5 to
            // the upper limit 6.
            controller.SetLimits(new Limits { MinimumValueForEventDetection = 1, LowerLimit = 5, UpperLimit = 6 });
            foreach (var depth in depths)
                controller.UpdateSliderPositionOnValueChange(depth);
            return (controller, view);
        }

        /// <summary>
        /// Rows trace one compression. Starting at 3 never passed the shallow start, so nothing
        /// shows. 0.2 then 3 shows the slider. 5.2 is still short of the target. 5.8 reaches it and
        /// hides the slider. 6.5 is too deep. Rising back from 5.8 to 3 leaves the bottom marker as
        /// historic, and 0.2 reaches the top.
        /// </summary>
        [Theory]
        [InlineData(new[] { 3, 5.8 }, "")]
        [InlineData(new[] { 0.2, 3 }, "CompressionSliderVisibility")]
        [InlineData(new[] { 0.2, 3, 5.2 }, "ActivateBottomTarget CompressionSliderVisibility")]
        [InlineData(new[] { 0.2, 3, 5.8 }, "AchievedBottomTarget")]
        [InlineData(new[] { 0.2, 3, 5.8, 6.5 }, "TooDeepBar")]
        [InlineData(new[] { 0.2, 3, 5.8, 6.5, 5.8, 3 }, "CompressionSliderVisibility")]
        [InlineData(new[] { 0.2, 3, 5.8, 3 }, "CompressionSliderVisibility HistoricBottomTarget")]
        [InlineData(new[] { 0.2, 3, 5.8, 3, 0.2 }, "AchievedTopTarget HistoricBottomTarget")]
        public void Compression_depths_move_the_stack_from_a_shallow_start_through_its_targets(double[] depths, string shown)
        {
            var (_, view) = Compress(depths);
            Assert.Equal(shown, view.Shown);
        }

        [Fact]
        public void Compression_slider_moves_from_the_top_band_to_the_bottom_target_in_proportion()
        {
            // Depth 3 lies halfway along the 1.5 to 4.5 slider range, so the slider sits at half
            // of 194 pixels: 97.
            var (controller, view) = Compress(0.2, 3);
            Assert.Equal(97, view.Slider.Value, 6);
            controller.UpdateSliderPositionOnValueChange(5);
            // Depth 5, the lower limit, puts the slider at the bottom target limit: 0.485 × 400 =
            // 194.
            Assert.Equal(0.485 * 400, view.Slider.Value, 6);
        }

        [Fact]
        public void Compression_inactivity_hides_all_and_waits_for_a_new_shallow_start()
        {
            var (controller, view) = Compress(0.2, 3, 5.8);
            // Inactivity hides everything and drops the shallow start. The lone 3 below stays
            // hidden until a new 0.2 re-arms the stack.
            controller.OnInactivityReceived();
            Assert.Equal("", view.Shown);
            controller.UpdateSliderPositionOnValueChange(3);
            Assert.Equal("", view.Shown);
            controller.UpdateSliderPositionOnValueChange(0.2);
            controller.UpdateSliderPositionOnValueChange(3);
            Assert.Equal("CompressionSliderVisibility", view.Shown);
        }

        [Theory]
        [InlineData(CompressionStackFeedback.FeedbackCompressionTooDeep, 1, "TooDeepArrow")]
        [InlineData(CompressionStackFeedback.FeedbackIncompleteRelease, 2, "TopArrow")]
        [InlineData(CompressionStackFeedback.FeedbackCompressionTooShallow, 1, "BottomArrow")]
        [InlineData(CompressionStackFeedback.FeedbackCompressionTooShallow, 0, "")]
        public void Compression_feedback_shows_one_arrow_unless_its_level_is_zero(CompressionStackFeedback kind, int level, string arrow)
        {
            // This sequence leaves the slider and both historic markers shown before any feedback.
            var (controller, view) = Compress(0.2, 3, 5.8, 3, 0.2, 3);
            // Showing the too-deep arrow first proves the second feedback replaces it. At level 0
            // the old arrow is hidden and no new one shown.
            controller.UpdateOnQcprFeedback(new Feedback { CompressionStackFeedback = CompressionStackFeedback.FeedbackCompressionTooDeep, FeedbackLevel = 1 });
            controller.UpdateOnQcprFeedback(new Feedback { CompressionStackFeedback = kind, FeedbackLevel = level });
            // An incomplete release also takes the historic top marker away.
            var historic = kind == CompressionStackFeedback.FeedbackIncompleteRelease ? "HistoricBottomTarget" : "HistoricBottomTarget HistoricTopTarget";
            // RemoveEmptyEntries drops the empty arrow of the level 0 row, and sorting matches the
            // order of Shown.
            Assert.Equal(string.Join(" ", $"{arrow} CompressionSliderVisibility {historic}".Split(' ', System.StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n)), view.Shown);
        }

        [Theory]
        [InlineData(true, 5.8, "CompressionSliderVisibility HistoricBottomTarget")]
        [InlineData(false, 4.9, "CompressionSliderVisibility HistoricTopTarget")]
        public void Compression_complete_clears_the_historic_marker_it_did_not_earn(bool incompleteRelease, double maxDepth, string shown)
        {
            var (controller, view) = Compress(0.2, 3, 5.8, 3, 0.2, 3);
            // Depth 5.8 lies inside the 5 to 6 target and keeps the bottom marker, but an
            // incomplete release drops the top marker. At 4.9, below the lower limit, the release
            // is complete and only the bottom marker is dropped.
            controller.OnCompressionComplete(new CompressionComplete { IncompleteRelease = incompleteRelease, MaxCompressionDepth = maxDepth });
            Assert.Equal(shown, view.Shown);
        }

        private static (RateStackController, RateView) Rate(params double[] values)
        {
            var view = new RateView();
            var controller = new RateStackController(view);
            // Wired before any value, because each turn of the needle reports back to the
            // controller.
            view.Controller = controller;
            // Below 100 is the bottom section, 100 to 120 the good one, above 120 the top.
            controller.SetLimits(new Limits { LowerLimit = 100, UpperLimit = 120 });
            foreach (var value in values)
                controller.UpdateNeedlePositionOnValueChange(value);
            return (controller, view);
        }

        /// <summary>
        /// 60 and 100 both map at 0.45 degrees per unit: 60 × 0.45 = 27 and 100 × 0.45 = 45. 150
        /// turns to 148.5. Only readings outside the good section light the dot. 0 turns the needle
        /// to 0 but lights nothing, and 221 does not turn it.
        /// </summary>
        [Theory]
        [InlineData(0, 0d, "")]
        [InlineData(60, 27d, "ActivateBottomTarget ActivateNeedle ActivateNeedleDot")]
        [InlineData(100, 45d, "ActivateGoodTarget ActivateNeedle")]
        [InlineData(150, 148.5, "ActivateNeedle ActivateNeedleDot ActivateTopTarget")]
        [InlineData(221, null, "")]
        public void Rate_turns_the_needle_over_three_sections_and_lights_the_one_it_points_at(double value, double? angle, string shown)
        {
            var (_, view) = Rate(value);
            Assert.Equal(angle, view.Angle);
            Assert.Equal(shown, view.Shown);
        }

        [Fact]
        public void Rate_zone_changes_hand_over_and_inactivity_leaves_only_the_dot()
        {
            // Moving from 110 to 150 hands the lit section over from good to top.
            var (controller, view) = Rate(110, 150);
            Assert.Equal("ActivateNeedle ActivateNeedleDot ActivateTopTarget", view.Shown);
            controller.OnInactivityReceived();
            Assert.Equal("ActivateNeedleDot", view.Shown);
            // A new reading after inactivity turns the dot off again and lights the good section.
            controller.UpdateNeedlePositionOnValueChange(110);
            Assert.Equal("ActivateGoodTarget ActivateNeedle", view.Shown);
        }

        [Theory]
        [InlineData("good", "ShowGoodHandPosition")]
        [InlineData("bad", "ShowBadHandPosition")]
        [InlineData("bad good", "ShowGoodHandPosition")]
        [InlineData("bad good inactivity", "")]
        public void Hand_position_shows_the_latest_reading_until_inactivity(string readings, string shown)
        {
            var view = new HandView();
            var controller = new HandPositionStackController(view);
            // Each reading replaces the last, so "bad good" leaves only the good marker lit.
            foreach (var reading in readings.Split(' '))
            {
                if (reading == "inactivity")
                    controller.OnInactivityReceived();
                else
                    controller.OnHandPositionReceived(reading == "good");
            }
            Assert.Equal(shown, view.Shown);
        }

        /// <summary>
        /// Rows one and three end at 550, inside 500 to 600, and both end on the same colour. Row
        /// three also set a colour at its 800 peak. Row two peaks at 350, below the lower limit.
        /// Row four never passes 100, so no bar is made, though a colour is still set.
        /// </summary>
        [Theory]
        [InlineData(new[] { 150d, 300, 450, 550 }, 1, "#ff419d55")]
        [InlineData(new[] { 200d, 350 }, 1, "#ffec6f11")]
        [InlineData(new[] { 300d, 800, 550 }, 1, "#ffec6f11 #ff419d55")]
        [InlineData(new[] { 50d }, 0, "#00ffffff")]
        public void Ventilation_makes_a_bar_a_breath_coloured_by_the_zone_it_ends_in(double[] volumes, int bars, string colours)
        {
            var view = new VentilationView();
            var controller = new VentilationViewController(view);
            controller.SetLimits(new Limits { MinimumValueForEventDetection = 100, LowerLimit = 500, UpperLimit = 600, MaxLimit = 1000 });
            foreach (var volume in volumes)
                controller.UpdateOnVentilationWave(volume);
            controller.OnVentilationCompleteEvent();
            Assert.Equal(bars, view.Bars);
            Assert.Equal(colours, string.Join(" ", view.Colors));
            // After completion any wave above detection starts a new bar.
            controller.UpdateOnVentilationWave(550);
            Assert.Equal(bars + 1, view.Bars);
        }
    }
}
