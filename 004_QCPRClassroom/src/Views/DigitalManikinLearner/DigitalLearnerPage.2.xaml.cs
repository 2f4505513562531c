using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalrevel.Accessibility;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.View;
using Prism.Navigation;
using QCPRClassroom.Camera;
using QCPRClassroom.Controls;
using QCPRClassroom.Enums;
using QCPRClassroom.Models;
using QCPRClassroom.Popup_Views;
using QCPRClassroom.Services;
using QCPRClassroom.Settings;
using QCPRClassroom.ViewModels;
using QCPRClassroom.ViewModels.DigitalManikinLearner;
using Rectangle = Xamarin.Forms.Rectangle;

namespace QCPRClassroom.Views.DigitalManikinLearner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLearnerPage : PageBase
    {

    }
}
