/*
 * Templated view whose look comes from its XAML. It exposes one bindable string, RaceSwiperText,
 * for the template to display.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public partial class SwipeToRace : TemplatedView
    {
        public SwipeToRace()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Defaults to null and binds two-way unless a binding says otherwise.
        /// </summary>
        public static readonly BindableProperty RaceSwiperTextProperty = BindableProperty.Create(
            propertyName: nameof(RaceSwiperText),
            returnType: typeof(string),
            declaringType: typeof(SwipeToRace),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public string RaceSwiperText
        {
            get { return (string)GetValue(RaceSwiperTextProperty); }
            set { SetValue(RaceSwiperTextProperty, value); }
        }
    }
}
