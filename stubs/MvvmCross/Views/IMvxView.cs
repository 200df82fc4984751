// Stands in for MvvmCross's view contract (MvvmCross.Views), which is not served here.
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }
}
