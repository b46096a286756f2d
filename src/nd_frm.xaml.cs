using System.Windows;

namespace evrario
{
    /// <summary>
    /// Логика взаимодействия для nd_frm.xaml
    /// </summary>
    public partial class nd_frm : Window
    {
        public nd_frm()
        {
            InitializeComponent();
        }
    }
}
