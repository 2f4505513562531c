/*
 * Draws a five-level signal meter from a signal strength value bound to Rssi. A grey full-meter
 * glyph sits underneath, and five coloured glyphs, each taken from its own icon font, are stacked
 * above it in the same grid cell. When Rssi changes, the handler converts the value to a bar
 * count. It then shows only the glyphs whose index is below that count.
 */
using System.Collections.Generic;
using Zalrevel.Accessibility;
using Zalrevel.PCL.Common;
using Helpers = Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public class SignalStrengthIndicatorControl : Grid
    {
        #region Fields
        /// <summary>
        /// Bar count currently shown, from 0 to 5. It starts at 0, which matches the bars all being
        /// created hidden. UpdateSignalStrength compares against it so the views are only toggled
        /// when the count actually changes.
        /// </summary>
        private int _signalStrengthBars;
        private List<Label> _bars;
        /// <summary>
        /// Full five-bar glyph in grey. It is added to the grid first, so the coloured bars added
        /// later in the same cell cover it, and it stays visible at every strength.
        /// </summary>
        private readonly Label _fiveBarBackground;
        private static Color InActiveBar = Color.FromHex("8f8f8f");
        private static Color ActiveBar = DebriefStyle.Colors.ActionColor;
        #endregion

        #region Bindable Properties

        #region RssiProperty
        /// <summary>
        /// The default of -100 maps to zero bars. Each new value reruns the mapping through
        /// RssiPropertyChanged.
        /// </summary>
        public static readonly BindableProperty RssiProperty = BindableProperty.Create(nameof(Rssi),
            typeof(int), typeof(SignalStrengthIndicatorControl), -100, BindingMode.TwoWay, propertyChanged: RssiPropertyChanged);

        public int Rssi
        {
            set { SetValue(RssiProperty, value); }
            get { return (int)GetValue(RssiProperty); }
        }
        private static void RssiPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            Log.Debug($"Rssi changed from {oldValue} to {newValue}", nameof(RssiPropertyChanged));

            var signalStrengthIndicatorControl = (SignalStrengthIndicatorControl)bindableObject;

            signalStrengthIndicatorControl.UpdateSignalStrength((int)newValue);
        }
        #endregion
        
        /// <summary>
        /// The thresholds are strict, so -60 gives 4 bars, not 5. For example, -70 fails the &gt;
        /// -68 test but passes &gt; -74, giving 3 bars. A value of exactly 0, or anything at or
        /// below -96, gives zero bars.
        /// </summary>
        private void UpdateSignalStrength(int newValue)
        {
            var signalValue =
                newValue == 0 ? 0 :
                newValue > -60 ? 5 :
                newValue > -68 ? 4 :
                newValue > -74 ? 3 :
                newValue > -82 ? 2 :
                newValue > -96 ? 1:
                      0;

            if (signalValue != _signalStrengthBars)
            {
                _signalStrengthBars = signalValue;
                ToggleViews();
            }
        }

        private void ToggleViews()
        {
                for (var i = 0; i < _bars.Count; i++)
                {
                    // Bars are cumulative: with a count of 3, indexes 0, 1 and 2 are shown and 3
                    // and 4 are hidden.
                    _bars[i].IsVisible = i < _signalStrengthBars;
                }
        }
        #endregion

        public SignalStrengthIndicatorControl()
        {
            RowDefinitions.Add(
                new RowDefinition()
                {
                    Height = GridLength.Auto
                });
            
            _bars = new List<Label>();

            // Index 4 selects the Signal5 glyph, so the background is the full meter shape.
            _fiveBarBackground = GetBar(4);
            _fiveBarBackground.TextColor = InActiveBar;
            _fiveBarBackground.IsVisible = true;

            Children.Add(_fiveBarBackground);

            for (var i = 0; i < 5; i++)
            {
                 var bar = GetBar(i);
                
                _bars.Add(bar);
                Children.Add(bar);
            }

           AutomationProperties.SetIsInAccessibleTree(this, false);

        }

        private Label GetBar(int index)
        {
            var bar = new Label
            {
                HorizontalTextAlignment =  TextAlignment.Start,
                FontFamily = GetFontFamily(index),
                Text = GetIconText(index)
            };

            bar.IsVisible = false;
            bar.TextColor = ActiveBar;
            AutomationProperties.SetIsInAccessibleTree(bar, false);
            return bar;
        }
        
        /// <summary>
        /// Write-only. It applies the size to the background and to each of the five bars so the
        /// stacked glyphs stay aligned. Indexes 0 to 4 rely on the constructor having already
        /// filled _bars.
        /// </summary>
        public double FontSize
        {
            set{
                 _fiveBarBackground.FontSize = value;
                for (var i=0; i<5; i++)
                {
                    _bars[i].FontSize = value;
                }
                }
        }

        /// <summary>
        /// Indexes 0 to 3 map to Signal1 through Signal4, and 4 or any other value falls to
        /// Signal5. GetIconText uses the same mapping, so each bar's font and symbol match.
        /// </summary>
        private string GetFontFamily(int index)
        {
            switch (index)
            {
                case 0:
                    return Icon.Signal1.GetFontFamily();
                case 1:
                    return Icon.Signal2.GetFontFamily();
                case 2:
                    return Icon.Signal3.GetFontFamily();
                case 3:
                    return Icon.Signal4.GetFontFamily();
                default:
                    return Icon.Signal5.GetFontFamily();
            }
        }
        private string GetIconText(int index)
        {
            switch (index)
            {
                case 0:
                    return Icon.Signal1.Symbol.ToString();
                case 1:
                    return Icon.Signal2.Symbol.ToString();
                case 2:
                    return Icon.Signal3.Symbol.ToString();
                case 3:
                    return Icon.Signal4.Symbol.ToString();
                default:
                    return Icon.Signal5.Symbol.ToString();
            }
        }
    }
}
