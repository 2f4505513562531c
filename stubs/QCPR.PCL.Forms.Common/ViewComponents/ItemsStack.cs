// Stand-in for QCPR.PCL.Forms.Common.ViewComponents.ItemsStack: a stack with one templated view per item.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace QCPR.PCL.Forms.Common.ViewComponents
{
    /// <summary>
    /// Stacks one view made from <see cref="ItemTemplate"/> per item of <see cref="Items"/>, with
    /// the item as its binding context. Tapping a view runs <see cref="ItemTapCommand"/> with its item.
    /// </summary>
    public class ItemsStack : StackLayout
    {
        /// <summary>The items shown.</summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable), typeof(ItemsStack), null, propertyChanged: OnItemsChanged);

        /// <summary>The template of one item's view.</summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsStack), null, propertyChanged: (b, o, n) => ((ItemsStack)b).Rebuild());

        /// <summary>Run with the item when its view is tapped.</summary>
        public static readonly BindableProperty ItemTapCommandProperty =
            BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(ItemsStack), null);

        /// <summary>The items shown.</summary>
        public IEnumerable Items
        {
            get => (IEnumerable)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        /// <summary>The template of one item's view.</summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Run with the item when its view is tapped.</summary>
        public ICommand ItemTapCommand
        {
            get => (ICommand)GetValue(ItemTapCommandProperty);
            set => SetValue(ItemTapCommandProperty, value);
        }

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stack = (ItemsStack)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= stack.OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += stack.OnCollectionChanged;
            }

            stack.Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            Children.Clear();
            if (Items == null || ItemTemplate == null)
            {
                return;
            }

            foreach (var item in Items)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (view == null)
                {
                    continue;
                }

                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    var command = ItemTapCommand;
                    if (command != null && command.CanExecute(item))
                    {
                        command.Execute(item);
                    }
                };
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }
}
