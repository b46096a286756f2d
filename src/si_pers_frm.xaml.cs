using System.Windows;

namespace evrario
{
    /// <summary>
    /// Логика взаимодействия для si_pers_frm.xaml
    /// </summary>
    public partial class si_pers_frm : Window
    {
        public si_pers_frm()
        {
            InitializeComponent();
        }
    }
}
