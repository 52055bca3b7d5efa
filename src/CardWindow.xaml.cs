using System.Windows;
using System.Windows.Controls;

namespace Resto.Front.Api.TorlaTro;

/// <summary>
/// Interaction logic for CardWindow.xaml
/// </summary>
public partial class CardWindow : Window
{
    /// <summary>
    /// Устанавливает и возвращает состояние подтверждения 
    /// </summary>
    public bool IsConfirmed { get; set; }

    /// <summary>
    /// Shows the guest's name and balance as given and records whether the cashier confirmed;
    /// IsConfirmed stays false if the window is closed without a button.
    /// </summary>
    public CardWindow(string fio, string balance)
    {
        InitializeComponent();
        // Dispatcher.Invoke keeps the label writes on the window's own thread.
        Dispatcher.Invoke(() => Fio.Content = fio);
        Dispatcher.Invoke(() => Balance.Content = balance);
    }

    /// <summary>
    /// Сохраняет и закрывает окно
    /// </summary>
    private void Confirm(object sender, RoutedEventArgs e)
    {
        IsConfirmed = true; Close();
    }

    /// <summary>
    /// Отменяет и закрывает окно
    /// </summary>
    private void Decline(object sender, RoutedEventArgs e)
    {
        // Setting false explicitly makes Cancel reset any earlier confirmation on a reused
        // instance.
        IsConfirmed = false; Close();
    }
}
