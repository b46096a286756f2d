using System.Windows;

namespace evrario
{
    /// <summary>
    /// Логика взаимодействия для progress_wnd.xaml
    /// </summary>
    public partial class progress_wnd : Window
    {
        public progress_wnd()
        {
            InitializeComponent();
        }
    }
}
