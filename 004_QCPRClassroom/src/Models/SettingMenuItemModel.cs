/*
 * Pairs a settings page title with its page URL string.
 */
namespace QCPRClassroom.Models
{
    public class SettingMenuItemModel
    {
        public string TitleOfPage { get; set; }
        public string PageUrl { get; set; }
    }
}
