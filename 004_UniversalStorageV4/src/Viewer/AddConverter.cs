/*
 * Shows the first bound value formatted with Constants.DateFormat, or "---" when it is null or not
 * a DateTime; converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace UniversalStorageV4.Viewer {
    public class AddConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if (values[0] == null) {
                return "---";
            }

            try {
                var value = (DateTime)values[0];
                return value.ToString(Constants.DateFormat);
            } catch {
                return "---";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
