/*
 * Wraps a DynamicField definition for binding. It exposes the field's translated label and hint,
 * its key, and a user-entered value with a validation error flag.
 */
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using MvvmCross.ViewModels;
using Ixrono.Argus.Models;
using MvvmCross.Localization;

namespace Ixrono.Argus.App.Core.Models;

public class DynamicFieldViewModel : MvxViewModel
{
    private readonly DynamicField _fieldDefinition;
    private string _value;
    private bool _hasValidationError;
    /// <summary>
    /// Static, so all instances share one binder, created on first use of TextSource.
    /// </summary>
    private static IMvxLanguageBinder _textSource;

    public DynamicFieldViewModel(DynamicField fieldDefinition)
    {
        _fieldDefinition = fieldDefinition;
    }

    /// <summary>
    /// A null definition or label gives null instead of throwing.
    /// </summary>
    public string Label => _fieldDefinition?.Label?.Translate();

    public string Hint => _fieldDefinition?.Hint?.Translate();

    public string Key => _fieldDefinition?.Key;

    public string Value
    {
        get => _value;
        set
        {
            _value = value;
            RaisePropertyChanged(() => Value);
            // Entering a non-empty value clears an earlier validation error. Clearing the value
            // does not set the error again; that is left to whatever code validates.
            if (!string.IsNullOrEmpty(value))
                HasValidationError = false;
        }
    }

    public bool HasValidationError
    {
        get => _hasValidationError;
        set
        {
            _hasValidationError = value;
            RaisePropertyChanged(() => HasValidationError);
        }
    }

    public IMvxLanguageBinder TextSource
    {
        get
        {
            if (_textSource == null)
            {
                _textSource = new MvxCustomLanguageBinder(Languages.GeneralNamespace, Languages.DefaultTranslations);
            }

            return _textSource;
        }
    }
}
