/*
 * A per-player cell model for a race heat that raises change notifications and builds a spoken
 * description of the player's state. Each setter that feeds the description also re-announces
 * AccessabilityText, so screen-reader text stays current.
 */
using System;
using QCPR.PCL.Forms.Common;
using QCPR.Race;

namespace QCPRClassroom.Controls.Race
{
    public class RaceHeatCellViewModel : BindableBase
    {
        /// <summary>
        /// The player is fixed at construction. AccessabilityText reads its ShortName and colour
        /// image name, so those must be available.
        /// </summary>
        public RaceHeatCellViewModel(RacePlayer player)
        {
            Player = player;
        }

        public RacePlayer Player { get; }
        public bool IsVisible { get; set; } = true;

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // After SetProperty stores the value, AccessabilityText is also announced because
                // it depends on this flag. The same pairing appears in the three setters below.
                SetProperty(ref _isSelected, value);
                NotifyPropertyChanged(nameof(AccessabilityText));
            }
        }
        
        private bool _hasRaced;
        public bool HasRaced
        {
            get => _hasRaced;
            set
            {
                SetProperty(ref _hasRaced, value);
                NotifyPropertyChanged(nameof(AccessabilityText));
            }
        }

        private int _numberOfPreviousRaces;
        public int NumberOfPreviousRaces
        {
            get => _numberOfPreviousRaces;
            set
            {
                SetProperty(ref _numberOfPreviousRaces, value);
                NotifyPropertyChanged(nameof(AccessabilityText));
            }
        }

        private bool _isDisabled;
        public bool IsDisabled
        {
            get => _isDisabled;
            set
            {
                SetProperty(ref _isDisabled, value);
                NotifyPropertyChanged(nameof(AccessabilityText));
            }
        }

        public string AccessabilityText
        {
            get
            {
                var selected = IsSelected ? "selected" : "not selected";
                var disabled = IsDisabled ? ", the maximum number of manikins already selected" : "";
                // Leading zeros are stripped from the short name, so "07" is read as "7". "Player"
                // is removed from the colour image name. The disabled suffix is empty unless
                // IsDisabled is set.
                return $"Manikin {Player.ShortName.TrimStart('0')}, {RaceColors.GetImageName(Player).Replace("Player", "")} Ambulance, {selected}, {NumberOfPreviousRaces} races done {disabled}";
            }
        }
    }
}
