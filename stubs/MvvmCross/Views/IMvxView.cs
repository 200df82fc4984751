// Stands in for MvvmCross's view contract (MvvmCross.Views), which is not served here.
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxView
    {
        object DataContext { get; set; }
        IMvxViewModel ViewModel { get; set; }
    }
}
