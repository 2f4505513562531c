// Stand-in for DLToolkit.Forms.Controls.FlowListView: a scrolling grid that lays its items out in rows of FlowColumnCount cells.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// A list that shows <see cref="FlowItemsSource"/> in rows of <see cref="FlowColumnCount"/>
    /// cells, each made from <see cref="FlowColumnTemplate"/> with its item as binding context.
    /// Tapping a cell makes its item the <see cref="SelectedItem"/>. The cells are real child
    /// views (a stack of row grids inside a scroll view).
    /// </summary>
    public class FlowListView : ScrollView
    {
        /// <summary>The items shown.</summary>
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null, propertyChanged: OnFlowItemsSourceChanged);

        /// <summary>The template of one cell.</summary>
        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: OnLayoutChanged);

        /// <summary>Cells per row.</summary>
        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: OnLayoutChanged);

        /// <summary>The item last tapped.</summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(FlowListView), null, BindingMode.OneWayToSource);

        /// <summary>Whether lines are drawn between rows.</summary>
        public static readonly BindableProperty SeparatorVisibilityProperty =
            BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(FlowListView), SeparatorVisibility.Default);

        /// <summary>Whether rows take the height of their content.</summary>
        public static readonly BindableProperty HasUnevenRowsProperty =
            BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(FlowListView), false);

        private readonly StackLayout _rows = new StackLayout { Spacing = 0 };

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public FlowListView()
        {
            Content = _rows;
        }

        /// <summary>The items shown.</summary>
        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        /// <summary>The template of one cell.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>Cells per row (at least 1).</summary>
        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>The item last tapped.</summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>Whether lines are drawn between rows.</summary>
        public SeparatorVisibility SeparatorVisibility
        {
            get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty);
            set => SetValue(SeparatorVisibilityProperty, value);
        }

        /// <summary>Whether rows take the height of their content.</summary>
        public bool HasUnevenRows
        {
            get => (bool)GetValue(HasUnevenRowsProperty);
            set => SetValue(HasUnevenRowsProperty, value);
        }

        /// <summary>
        /// Called once at app start; the control needs no set-up.
        /// </summary>
        public static void Init()
        {
        }

        private static void OnFlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= list.OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += list.OnCollectionChanged;
            }

            list.Rebuild();
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue) => ((FlowListView)bindable).Rebuild();

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            _rows.Children.Clear();
            var template = FlowColumnTemplate;
            if (FlowItemsSource == null || template == null)
            {
                return;
            }

            var columns = System.Math.Max(1, FlowColumnCount);
            var items = FlowItemsSource.Cast<object>().ToList();
            for (int start = 0; start < items.Count; start += columns)
            {
                var row = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                for (int c = 0; c < columns; c++)
                {
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                for (int c = 0; c < columns && start + c < items.Count; c++)
                {
                    var cell = CreateCell(template, items[start + c]);
                    if (cell != null)
                    {
                        Grid.SetColumn(cell, c);
                        row.Children.Add(cell);
                    }
                }

                _rows.Children.Add(row);
            }
        }

        private View CreateCell(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            var content = template.CreateContent();
            var view = content is ViewCell viewCell ? viewCell.View : content as View;
            if (view == null)
            {
                return null;
            }

            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SelectedItem = item;
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
