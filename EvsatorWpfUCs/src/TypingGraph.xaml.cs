using System.Windows.Controls;

namespace EvsatorWpfUCs
{
    /// <summary>
    /// The surface of a typing graph; each GraphLine built on it draws on its Container.
    /// </summary>
    public partial class TypingGraph : UserControl
    {
        public TypingGraph()
        {
            InitializeComponent();
        }
    }
}
