/*
 * DataGridOrderColumn is a template column whose cell template, outside the designer, is the
 * OrderTemplateColumn resource; BaseDataGrid.SetOrder writes the row number into its PART_Txt text
 * block. DataGridRowHelper finds a row's cells by searching its visual tree and returns them left
 * to right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_Txt", Type = typeof(TextBlock))]
    public class DataGridOrderColumn : DataGridTemplateColumn
    {
        public DataGridOrderColumn()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                CellTemplate = ResourceDictionaryManager.GetResource<DataTemplate>("OrderTemplateColumn");
            }
        }
    }

    public static class DataGridRowHelper
    {
        /// <summary>
        /// Returns null for a null row or for one with no cells in its tree. Otherwise it reverses
        /// the right-to-left list from the search, so cells collected as 2, 1, 0 come back as 0, 1,
        /// 2.
        /// </summary>
        public static List<DataGridCell> GetDataGridCells(this DataGridRow dataGridRow)
        {
            List<DataGridCell> cells = null;

            if (dataGridRow != null)
            {
                DependencyObject parent = dataGridRow;
                cells = GetDataGridCells(parent);
                if (cells != null)
                {
                    cells.Reverse();
                }
            }

            return cells;
        }

        /// <summary>
        /// Depth-first, last child first. The first level holding a cell is taken whole: from the
        /// last cell's index i down to 0, every child is added through as, so a sibling that isn't
        /// a cell is added as null. Deeper levels are searched only while no cell has been found.
        /// </summary>
        private static List<DataGridCell> GetDataGridCells(DependencyObject parent)
        {
            List<DataGridCell> cells = null;

            if (parent != null)
            {
                var count = VisualTreeHelper.GetChildrenCount(parent);
                DependencyObject child;
                for (int i = count - 1; i >= 0; i--)
                {
                    child = VisualTreeHelper.GetChild(parent, i);
                    if (child is DataGridCell)
                    {
                        cells = new List<DataGridCell>();
                        for (int j = i; j >= 0; j--)
                        {
                            child = VisualTreeHelper.GetChild(parent, j);
                            cells.Add(child as DataGridCell);
                        }
                        break;
                    }

                    cells = GetDataGridCells(child);
                    if (cells != null)
                    {
                        break;
                    }
                }
            }

            return cells;
        }
    }
}
