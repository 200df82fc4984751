// Stands in for MvvmCross's MvxViewModel family (MvvmCross.ViewModels), which is not served here.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// The view model lifecycle: the navigation service calls Prepare, then Initialize; views report
    /// appearing, disappearing and destruction.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroy(bool viewFinishing = true) { }

        public void ReloadState(IMvxBundle state) => ReloadFromBundle(state);

        protected virtual void ReloadFromBundle(IMvxBundle state) { }
        protected virtual void SaveStateToBundle(IMvxBundle bundle) { }

        public virtual void Start() { }
        public virtual void Prepare() { }
        public virtual Task Initialize() => Task.CompletedTask;
    }
}
