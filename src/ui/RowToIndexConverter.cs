/*
 * Numbers DataGrid rows for display. As a markup extension it can be used directly in XAML, and
 * ProvideValue hands out one shared instance created on first use.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Markup;

namespace SIW.ui
{
    // Converter that converts a DataGridRow object to a corresponding int value
    internal class RowToIndexConverter : MarkupExtension, IValueConverter
    {
        private static RowToIndexConverter converter;

        /// <summary>
        /// Converts a DataGridRow instance to an ordinal int value
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            DataGridRow row = value as DataGridRow;
            if (row != null)
            {
                // GetIndex is zero-based, so the first row shows 1; anything other than a
                // DataGridRow gives 0.
                return row.GetIndex() + 1;
            }
                
            return 0;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Row numbers are for display only, so converting back is refused.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (converter == null)
            {
                converter = new RowToIndexConverter();
            }
            return converter;
        }
    }
}
