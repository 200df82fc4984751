/*
 * Collects a drawn signature and some identifying text on a screen opened with a header string,
 * and returns both to the caller when the user saves. SaveCommand first checks that a signature
 * exists and then that the identification text is not empty, showing a translated error for the
 * first check that fails. Only when both checks pass does it close the view with the result. Going
 * back clears both fields before the base back handling runs.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
    /// <summary>
    /// The input parameter is the header text. The result is the tuple of identification text and
    /// signature document that SaveAsync passes to Close.
    /// </summary>
    public class SignOnGlassViewModel : ViewModelBase<string, (string pinIdCombined, Ixrono.Argus.Models.Document signature)>
    {
        #region Fields

        private string _idInformation;
        private Ixrono.Argus.Models.Document _signature;

        #endregion

        #region Constructor
        public SignOnGlassViewModel() : base()
        {
            this.SaveCommand = new MvxAsyncCommand(SaveAsync);
        }

        #endregion

        #region Properties
        public string HeaderText { get; private set; }

        public string IdInformation
        {
            get
            {
                return this._idInformation;
            }
            set
            {
                this.SetProperty(ref this._idInformation, value);
            }
        }

        public Ixrono.Argus.Models.Document Signature
        {
            get
            {
                return this._signature;
            }
            set
            {
                this.SetProperty(ref this._signature, value);
            }
        }

        public IMvxAsyncCommand SaveCommand { get; }
        #endregion

        #region Methods
        public override void Prepare(string headerText)
        {
            this.HeaderText = headerText;
        }

        public override Task<bool> OnBackPressed()
        {
            // Entered data is cleared before the base back handling, so nothing from this attempt
            // stays on the view model.
            this.IdInformation = string.Empty;
            this.Signature = null;

            return base.OnBackPressed();
        }

        private async Task SaveAsync()
        {
            if (this.Signature == null)
            {
                this.ShowError("SignatureIsEmpty");
                return;
            }
            // The signature is checked first, so when both are missing only the signature error is
            // shown.
            if (this.IdInformation.IsEmpty())
            {
                this.ShowError("SignatureIdentificationNotFilledIn");
                return;
            }

            // The tuple order matches the result type: identification text first, then the
            // signature.
            await this.NavigationService.Close(this, (this.IdInformation, this.Signature));
        }
        #endregion
    }
}
