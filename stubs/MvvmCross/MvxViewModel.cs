// Stands in for MvvmCross, which is not served here: a small working replacement written from the app's calls.
namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel
    {
    }
}
