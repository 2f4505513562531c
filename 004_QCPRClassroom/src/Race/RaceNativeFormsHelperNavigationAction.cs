namespace QCPRClassroom.Race
{
    /// <summary>
    /// Navigation steps between Forms pages and the race UI.
    /// </summary>
    public enum RaceNativeFormsHelperNavigationAction
    {
        /// <summary>
        /// Pop the first pages in the forms UI stack, so that we can see the Race UI
        /// </summary>
        PopToRoot,
        /// <summary>
        /// Go to the Race page
        /// </summary>
        GoToRace,
        /// <summary>
        /// Go to the Race result page
        /// </summary>
        GoToRaceResult,
        /// <summary>
        /// Go to the Heat Page of the Race
        /// </summary>
        GoToHeatPage,
        /// <summary>
        /// Go back to the new course launch app
        /// </summary>
        GoToCourseDeliveryPlatform
    }
}
