/*
 * Turns a bound ItemsSource into one view per item, placed row-major across the grid, with each
 * view created from ItemTemplateSelector or ItemTemplate. Assigning ItemsSource rebuilds all
 * children. For observable collections, it also moves the CollectionChanged subscription from the
 * old collection to the new one. An item added at the end is appended in place, while other
 * additions and resets trigger a full rebuild. RowCount and ColumnCount drive auto-sized
 * definitions, and ColumnCount also decides each item's position.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.ClassroomGrid
{
    public class ItemsGrid : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                propertyName: "ItemsSource",
                returnType: typeof(IEnumerable),
                declaringType: typeof(ItemsGrid),
                propertyChanged: ItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Unsubscribing first stops the old collection's later changes from reaching this grid.
        /// The rebuild then reflects the new value, and subscribing afterwards means only changes
        /// made after it are handled incrementally.
        /// </summary>
        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (ItemsGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                grid.DetachOldCollection(oldCollection);
            }
            grid.HandleNewItemsSource();
            if (newValue is INotifyCollectionChanged newCollection)
            {
                grid.AttachNewCollection(newCollection);
            }
        }

        private void AttachNewCollection(INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += NewCollection_CollectionChanged;
        }

        private void DetachOldCollection(INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= NewCollection_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Reset are acted on; Remove, Replace and Move notifications fall through
        /// without changing the children.
        /// </summary>
        private void NewCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first new item is read, so a notification that carries several
                    // items adds a single view.
                    var newItem = e.NewItems[0];
                    // An index equal to Children.Count is an append and is placed directly. For
                    // example, with 5 children and 4 columns, index 5 lands in row 1, column 1.
                    int index = e.NewStartingIndex;
                    if (index >= 0 && index < Children.Count)
                    {
                        // An insert before the end shifts later items, so rebuild every cell.
                        HandleNewItemsSource();
                        break;
                    }
                    View view = GetItemView(newItem);
                    AddView(view, index);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    HandleNewItemsSource();
                    break;
            }
        }

        /// <summary>
        /// Row-major placement: index 9 with 4 columns goes to row 9/4 = 2, column 9%4 = 1.
        /// </summary>
        private void AddView(View view, int index)
        {
            var row = index / ColumnCount;
            var column = index % ColumnCount;

            Children.Add(view);
            SetRow(view, row);
            SetColumn(view, column);
        }

        /// <summary>
        /// Rebuilds every child from ItemsSource inside one batch; a null source leaves the grid
        /// empty.
        /// </summary>
        private void HandleNewItemsSource()
        {
            BatchBegin();
            Children.Clear();
            if (ItemsSource != null)
            {
                int index = 0;
                foreach (var item in ItemsSource)
                {
                    View view = GetItemView(item);
                    AddView(view, index++);
                }
            }

            BatchCommit();
        }

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                propertyName: "ItemTemplate",
                returnType: typeof(DataTemplate),
                declaringType: typeof(ItemsGrid));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public static readonly BindableProperty ItemTemplateSelectorProperty =
            BindableProperty.Create(
                propertyName: "ItemTemplateSelector",
                returnType: typeof(DataTemplateSelector),
                declaringType: typeof(ItemsGrid));

        public DataTemplateSelector ItemTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
            set => SetValue(ItemTemplateSelectorProperty, value);
        }

        /// <summary>
        /// The selector takes precedence when both templates are set, and the created view gets the
        /// item as its BindingContext.
        /// </summary>
        private View GetItemView(object data)
        {
            View view = null;

            if (ItemTemplate != null || ItemTemplateSelector != null)
            {
                if (ItemTemplateSelector != null)
                    view = (View)ItemTemplateSelector.SelectTemplate(data, this).CreateContent();
                else if (ItemTemplate != null)
                    view = (View)ItemTemplate.CreateContent();

                if (view != null)
                {
                    view.BindingContext = data;
                }
            }

            // With no template set, or when CreateContent gives null, a Label with a fixed message
            // takes the item's place.
            if (view == null)
            {
                view = new Label { Text = "You have no item template" };
            }

            return view;
        }

        /// <summary>
        /// Defaults are 5 rows and 4 columns. The ColumnCount default of 4 is used for placement
        /// even before any definitions have been built.
        /// </summary>
        public static readonly BindableProperty RowCountProperty =
            BindableProperty.Create(
                propertyName: "RowCount",
                returnType: typeof(int),
                declaringType: typeof(ItemsGrid),
                defaultValue: 5,
                propertyChanged: DimensionsChanged);


        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(
                propertyName: "ColumnCount",
                returnType: typeof(int),
                declaringType: typeof(ItemsGrid),
                defaultValue: 4,
                propertyChanged: DimensionsChanged);

        public int RowCount
        {
            get => (int)GetValue(RowCountProperty);
            set => SetValue(RowCountProperty, value);
        }

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        private static void DimensionsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (ItemsGrid)bindable;
            grid.UpdateGridLayout();
        }

        /// <summary>
        /// A definition collection is replaced only when its count differs, and every row and
        /// column sizes to its content. Existing children keep the row and column computed from the
        /// previous ColumnCount.
        /// </summary>
        private void UpdateGridLayout()
        {
            BatchBegin();
            if (RowDefinitions.Count != RowCount)
            {
                var defs = new RowDefinitionCollection();
                for (var i = 0; i < RowCount; i++)
                {
                    defs.Add(new RowDefinition { Height = GridLength.Auto });
                }
                RowDefinitions = defs;
            }

            if (ColumnDefinitions.Count != ColumnCount)
            {
                var defs = new ColumnDefinitionCollection();
                for (var i = 0; i < ColumnCount; i++)
                {
                    defs.Add(new ColumnDefinition { Width = GridLength.Auto });
                }
                ColumnDefinitions = defs;
            }
            BatchCommit();
        }

        public ItemsGrid()
        {
        }
    }
}
