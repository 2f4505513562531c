/*
 * Templated control exposing a session summary view model and an item-tap command as one-way
 * bindable properties for its XAML template to bind to; in a designer it fills itself with sample
 * data.
 */
using System.Windows.Input;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionSummaryList : TemplatedView
    {
        /// <summary>
        /// Defaults to null and binds one-way, so values set on the control are not pushed back to
        /// the bound source.
        /// </summary>
        public static readonly BindableProperty DataSetProperty = BindableProperty.Create(nameof(DataSet), typeof(SessionSummaryListViewModel), typeof(SessionSummaryList), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ItemTapCommandProperty = BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(SessionSummaryList), defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public SessionSummaryList()
        {
            InitializeComponent();

            // Sample data is assigned only under the designer; at run time the data set stays null
            // until it is set or bound.
            if (DesignMode.IsDesignModeEnabled)
                DataSet = SessionSummaryListViewModel.CreateDummy();
        }

        public SessionSummaryListViewModel DataSet
        {
            get => (SessionSummaryListViewModel)GetValue(DataSetProperty);
            set => SetValue(DataSetProperty, value);
        }

        public ICommand ItemTapCommand
        {
            get => (ICommand)GetValue(ItemTapCommandProperty);
            set => SetValue(ItemTapCommandProperty, value);
        }
    }
}
