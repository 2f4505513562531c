/*
 * Runs the four feedback stacks in a console process and records each as a strip of pictures.
 * ExamplePlatform is started before any view exists. Each stack then gets its own Film, its
 * limits, and a scripted series of property changes, with a Shoot after each. That way the
 * animations a change started run on the shared clock before the picture is taken.
 */
using System;
using System.IO;
using FeedbackStacks;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Model.Enums;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.View;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.View;

// Feeds each of the four feedback stacks a short sequence of values through its bindable properties, as
// a page binding them would, and writes what the stack showed after each step to <outdir>/<stack>.png.
var outDir = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
Directory.CreateDirectory(outDir);
var platform = ExamplePlatform.Start();

// Compression depth in cm: the top band ends at 1 cm, the target is 5 to 6 cm.
var compression = new CompressionViewStack();
// The film lays the stack out at 170 × 300 before any property is set.
var compressionFilm = new Film(platform, "Compression stack (depth in cm, target 5-6 cm)", compression, 170, 300);
compression.Limits = new Limits { MinimumValueForEventDetection = 1, LowerLimit = 5, UpperLimit = 6 };
foreach (var (depth, caption) in new[]
{
    (0.2, "0.2: started"), (3.0, "3.0: slider"), (5.2, "5.2: nearing\nbottom"), (5.8, "5.8: bottom\nreached"),
    (6.5, "6.5: too deep"), (5.8, "5.8: back up"), (3.0, "3.0: slider"), (0.2, "0.2: released,\nno bottom kept"),
    (3.0, "3.0: slider"), (5.8, "5.8: bottom\nreached"), (3.0, "3.0: bottom kept"), (0.2, "0.2: released"),
})
{
    // Each depth is one property change, followed by a picture 400 ms later.
    compression.CompressionValue = depth;
    compressionFilm.Shoot(caption);
}
// A completion with an incomplete release at 5.8 cm, then two feedback hints, each pictured after
// its own 400 ms.
compression.CompressionComplete = new CompressionComplete(IncompleteRelease: true, MaxCompressionDepth: 5.8);
compression.Feedback = new Feedback(CompressionStackFeedback.FeedbackIncompleteRelease, 1);
compressionFilm.Shoot("incomplete\nrelease hint");
compression.Feedback = new Feedback(CompressionStackFeedback.FeedbackCompressionTooShallow, 1);
compressionFilm.Shoot("too shallow\nhint");
compression.Inactivity = true;
compressionFilm.Shoot("inactivity");
compressionFilm.Save(Path.Combine(outDir, "compression_stack.png"));

// Compression rate per minute: target 100 to 120.
var rate = new RateStackView();
var rateFilm = new Film(platform, "Rate stack (compressions a minute, target 100-120)", rate, 240, 141);
rate.RateLimits = new Limits { LowerLimit = 100, UpperLimit = 120 };
// Taken with only the limits set, before any rate value.
rateFilm.Shoot("no rate yet");
foreach (var value in new[] { 60.0, 110.0, 150.0, 115.0 })
{
    rate.RateValue = value;
    rateFilm.Shoot($"{value}/min");
}
rate.Inactivity = true;
rateFilm.Shoot("inactivity");
rateFilm.Save(Path.Combine(outDir, "rate_stack.png"));

// Hand position: the good icon fades out over AnimationTime (3 s).
var hand = new HandPositionStackView();
var handFilm = new Film(platform, "Hand position stack", hand, 120, 120);
handFilm.Shoot("no reading yet");
hand.IsGoodHandPosition = false;
handFilm.Shoot("bad");
hand.IsGoodHandPosition = true;
handFilm.Shoot("good, 0.4 s");
handFilm.Shoot("good, 2 s", 1600);
handFilm.Shoot("good, 3.4 s:\nfaded", 1400);
hand.IsGoodHandPosition = false;
handFilm.Shoot("bad");
hand.Inactivity = true;
handFilm.Shoot("inactivity");
handFilm.Save(Path.Combine(outDir, "hand_position_stack.png"));

// Ventilation volume in ml: breaths start at 100 ml, the target is 500 to 600 ml of a 1000 ml scale.
var ventilation = new VentilationStackView();
var ventilationFilm = new Film(platform, "Ventilation bar stack (ml, target 500-600)", ventilation, 160, 300);
ventilation.Limits = new Limits { MinimumValueForEventDetection = 100, LowerLimit = 500, UpperLimit = 600, MaxLimit = 1000 };
ventilationFilm.Shoot("limits set");
foreach (var (volumes, caption) in new[]
{
    (new[] { 150.0, 300, 450, 550 }, "550 ml: good"), (new[] { 200.0, 350 }, "350 ml: too little"),
    (new[] { 300.0, 600, 800 }, "800 ml: too much"), (new[] { 250.0, 520 }, "520 ml: good"),
})
{
    foreach (var volume in volumes)
    {
        // Each volume gets 50 ms, which Run rounds up to four 16 ms frames, or 64 ms.
        ventilation.VentilationValue = volume;
        platform.Run(TimeSpan.FromMilliseconds(50));
    }
    // Zero delay pictures the bar as the last volume left it; the caption splits into "550 ml:"
    // over "breathing good".
    ventilationFilm.Shoot(caption.Replace(":", ":\nbreathing"), 0);
    // Completion is pulsed true then false: a bindable property reports only changes, so resetting
    // it lets the next breath's true count again. The value then drops to 0 before the next
    // breath.
    ventilation.VentilationComplete = true;
    ventilation.VentilationComplete = false;
    ventilation.VentilationValue = 0;
    ventilationFilm.Shoot(caption);
}
ventilationFilm.Save(Path.Combine(outDir, "ventilation_stack.png"));

/// <summary>
/// Positional records whose constructor parameters become the properties the two interfaces
/// require.
/// </summary>
sealed record CompressionComplete(bool IncompleteRelease, double MaxCompressionDepth) : ICompressionComplete;

sealed record Feedback(CompressionStackFeedback CompressionStackFeedback, int FeedbackLevel) : IFeedback;
