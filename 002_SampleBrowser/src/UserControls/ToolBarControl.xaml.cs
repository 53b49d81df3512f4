using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SampleBrowser.Models;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// The search box and the view switches above the results.
    /// </summary>
    public partial class ToolBarControl : UserControl
    {
        /// <summary>
        /// Width of the left column, bound to the filter column so the two line up.
        /// </summary>
        public static readonly DependencyProperty LeftColumnWidthProperty =
            DependencyProperty.Register("LeftColumnWidth", typeof(double), typeof(ToolBarControl), new PropertyMetadata(200.0));

        private MainWindow _mainWindow = null;

        /// <summary>
        /// The results of the favourites view; null until favourites are loaded.
        /// </summary>
        public ObservableCollection<SearchResult> _favoriteSearchResultList = null;

        public ToolBarControl(MainWindow mainWindow)
        {
            this.InitializeComponent();
            _mainWindow = mainWindow;
        }

        public double LeftColumnWidth
        {
            get { return (double)GetValue(LeftColumnWidthProperty); }
            set { SetValue(LeftColumnWidthProperty, value); }
        }

        private void searchBtn_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow._searchCaller = SearchCaller.SearchButton;
            _mainWindow.BeginSearchResults();
        }

        private void conditionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                searchBtn_Click(sender, e);
            }
        }
    }
}
