/*
 * Saves and restores a view model's navigation parameter in an MvvmCross bundle as JSON. SaveState
 * serializes the parameter into bundle.Data, and ReloadState reads the same key back and
 * deserializes it.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class MvxBundleExtensions
    {
        /// <summary>
        /// Preserving object references lets parameter graphs that point back to themselves
        /// serialize and round-trip.
        /// </summary>
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize, PreserveReferencesHandling = PreserveReferencesHandling.Objects };

        /// <summary>
        /// Text that IsEmpty reports as empty, or any JSON failure, yields default(T) instead of an
        /// exception, so a restore simply finds nothing.
        /// </summary>
        private static T DeserializeObject<T>(this string json)
        {
            if (json.IsEmpty(false))
            {
                return default(T);
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(json, Settings);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// A failed serialization stores null rather than throwing.
        /// </summary>
        private static string SerializeObject(this object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, Settings);
            }
            catch
            {
                return null;
            }
        }

        public static TParameter ReloadState<TViewModel, TParameter>(this IMvxBundle bundle) where TViewModel : IMvxViewModel
        {
            // A missing Data dictionary or a missing key yields default(TParameter).
            if (bundle.Data == null || !bundle.Data.ContainsKey(nameof(TViewModel)))
            {
                return default(TParameter);
            }

            return bundle.Data[nameof(TViewModel)].DeserializeObject<TParameter>();
        }

        public static void SaveState<TViewModel>(this IMvxBundle bundle, object parameter) where TViewModel : IMvxViewModel
        {
            // bundle.Data must already exist here, because unlike ReloadState there is no null
            // check.
            bundle.Data[nameof(TViewModel)] = parameter.SerializeObject();
        }
    }
}
