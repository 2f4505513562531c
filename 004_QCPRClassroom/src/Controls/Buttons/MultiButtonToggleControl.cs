/*
 * Keeps a single-choice highlight over a set of Buttons. AddButton records each button in order
 * and hooks its Clicked event. A click finds the button's index, restyles through
 * SetSelectedOption and raises SelectedOptionChanged with that index. Clear unhooks every button
 * and resets the selection to none.
 */
using System;
using System.Collections.Generic;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Buttons
{
    public class MultiButtonToggleControl
    {
        /// <summary>
        /// A value of -1 means no option is selected, and it is the only state after construction
        /// or Clear.
        /// </summary>
        private int _selectedIndex = -1;
        public event EventHandler<int> SelectedOptionChanged;
        private List<Button> _optionViews = new List<Button>();

        public void AddButton(Button button)
        {
            _optionViews.Add(button);
            button.Clicked += OptionViewTapped;
        }

        internal void Clear()
        {
            foreach (var option in _optionViews)
            {
                option.Clicked -= OptionViewTapped;
            }
            _optionViews.Clear();
            _selectedIndex = -1;
        }

        public void SetSelectedOption(int newSelectedIndex)
        {
            // The old selection is restyled before the range check, so an out-of-range call
            // removes the visible highlight while _selectedIndex keeps its old value.
            if (_selectedIndex > -1)
            {
                _optionViews[_selectedIndex].BackgroundColor = StyleGuide.Colors.Shadow;
                _optionViews[_selectedIndex].TextColor = StyleGuide.Colors.Black;
            }

            // Indices outside 0..Count-1 highlight nothing. For example, with 3 buttons, indices 3
            // and -1 both fall through.
            if (newSelectedIndex < _optionViews.Count && newSelectedIndex >= 0)
            {
                _optionViews[newSelectedIndex].BackgroundColor = StyleGuide.Colors.White;
                _optionViews[newSelectedIndex].TextColor = StyleGuide.Colors.MaterialGreen;
                _selectedIndex = newSelectedIndex;
            }
        }

        private void OptionViewTapped(object optionViewTapped, EventArgs e)
        {
            // IndexOf gives the position in the order of AddButton calls, which is the index that
            // callers of SetSelectedOption and the event use.
            var tappedIndex = _optionViews.IndexOf((Button)optionViewTapped);
            SetSelectedOption(tappedIndex);
            SelectedOptionChanged?.Invoke(this, tappedIndex);
        }
    }
}
