namespace Ixrono.Argus.App.Core.Interfaces
{
    /// <summary>
    /// Gives the view-model on top of the navigation stack without depending on the view layer.
    /// </summary>
    public interface ICurrentViewModel
    {
        object CurrentViewModel { get; }

        //to check whether there are more view-models on the stack then just 'this'
        int ViewModelStackCount { get; }
    }
}
