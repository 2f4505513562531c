/*
 * Renders a title with a back action as a templated view, exposing Text and BackCommand as
 * bindable properties so bindings can set them; each property wrapper just forwards to SetValue or
 * GetValue on its static BindableProperty field.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleWithBackButton : TemplatedView
    {        
        public string Text
        {
            set => this.SetValue(TextProperty, value);
            get => (string)this.GetValue(TextProperty);
        }
        
        public ICommand BackCommand 
        {
            set => this.SetValue(BackCommandProperty, value);
            get => (ICommand)this.GetValue(BackCommandProperty);
        }

        public TitleWithBackButton () => InitializeComponent();
        
        /// <summary>
        /// No default value is given to either registration, so Text and BackCommand both start out
        /// null until set or bound.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(TitleWithBackButton));
        public static readonly BindableProperty BackCommandProperty = BindableProperty.Create("BackCommand", typeof(ICommand), typeof(TitleWithBackButton));
    }
}
