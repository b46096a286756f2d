/*
 * Edits a filter_cls supplied as DataContext. OK rebuilds its values2 from the value of each
 * enabled check_cls item in filter_lst and closes with a true result. The other button closes with
 * false.
 */
using evrario.classes.reports;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace evrario
{
    /// <summary>
    /// Логика взаимодействия для filter_wnd.xaml
    /// </summary>
    public partial class filter_wnd : Window
    {
        public filter_wnd()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, and false reports
            // cancellation to the caller.
            this.DialogResult = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            // Writes the checkbox state to its bound source at once instead of waiting for the
            // binding's normal update.
            c.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateSource();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            filter_cls c = (filter_cls)DataContext;
            // A fresh list replaces any earlier values2, so a second OK does not keep values from
            // a previous run.
            c.values2 = new List<string>();
            foreach (check_cls m in filter_lst.Items)
            {
                if (m.IsEnabled)
                {
                    c.values2.Add(m.value);
                }
            }
            this.DialogResult = true;
        }
    }
}
