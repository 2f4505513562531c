/*
 * Holds which learner group (A, B or C) is current, cycling through as many groups as the stored
 * NumberOfLearners allows. With exactly one learner it clears the selection. SelectedGroup lives
 * only in this object, while the count lives in settings.
 */
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.Services
{
    public class SelectedGroupService
    {
        private readonly ISettingsService _settingsService;
        public string SelectedGroup { get; set; }

        /// <summary>
        /// A stored 0 reads as one group. Setting the count writes it to settings and resets the
        /// selection to match.
        /// </summary>
        public int NumberOfGroups
        {
            get
            {
                if (_settingsService.NumberOfLearners == default(int))
                    return 1;
                return _settingsService.NumberOfLearners;
            }
            set
            {
                _settingsService.NumberOfLearners = value;
                ResetSelectedGroup();
            }
        }

        /// <summary>
        /// With 3 learners the order is A, B, C, A. With any other count B goes back to A. Null, C
        /// or any other value also goes to A.
        /// </summary>
        public void ToggleSelectedGroup()
        {
            if (SelectedGroup == SelectedGroupConstant.A)
            {
                SelectedGroup = SelectedGroupConstant.B;
                return;
            }

            if (SelectedGroup == SelectedGroupConstant.B && _settingsService.NumberOfLearners == 3)
            {
                SelectedGroup = SelectedGroupConstant.C;
                return;
            }

            SelectedGroup = SelectedGroupConstant.A;
        }

        /// <summary>
        /// Checks the raw setting, not NumberOfGroups. Only exactly 1 clears the selection; any
        /// other count, 0 included, selects A.
        /// </summary>
        public void ResetSelectedGroup()
        {
            if (_settingsService.NumberOfLearners == 1)
            {
                SelectedGroup = null;
                return;
            }

            SelectedGroup = SelectedGroupConstant.A;
        }

        /// <summary>
        /// Uses the raw count, so a stored 0 means grouping is off.
        /// </summary>
        public bool IsGroupingEnabled => _settingsService.NumberOfLearners > 1;

        public SelectedGroupService(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }
    }
}
