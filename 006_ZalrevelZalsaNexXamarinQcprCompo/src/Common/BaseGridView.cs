using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common
{
    /// <summary>
    /// Holds the layers of a feedback stack in one grid cell, drawn over each other in the order added. The
    /// grid keeps the stack's width to height ratio, as large as the space allows, centred in it.
    /// </summary>
    [ContentProperty(nameof(Children))]
    public class BaseGridView : ContentView
    {
        private double _widthToHeightRatio = 1;

        public BaseGridView()
        {
            ChildGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Content = ChildGrid;
        }

        /// <summary>
        /// The grid the layers are laid out in; its size is the stack's drawn size.
        /// </summary>
        public Grid ChildGrid { get; }

        public new IList<View> Children => ChildGrid.Children;

        /// <summary>
        /// Sets the width to height ratio the grid keeps, e.g. 0.5 gives a grid twice as high as wide.
        /// </summary>
        public void SetComponentRatio(double widthToHeight)
        {
            _widthToHeightRatio = widthToHeight;
            InvalidateLayout();
        }

        /// <summary>
        /// The laid-out height of the grid.
        /// </summary>
        public double GetHeightValue() => ChildGrid.Height;

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            var gridWidth = Math.Min(width, height * _widthToHeightRatio);
            var gridHeight = gridWidth / _widthToHeightRatio;
            LayoutChildIntoBoundingRegion(ChildGrid, new Rectangle(x + (width - gridWidth) / 2, y + (height - gridHeight) / 2, gridWidth, gridHeight));
        }
    }
}
