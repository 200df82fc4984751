/*
 * Pager adapter that turns a sequence of FragmentInfo entries into tour pages. For each position
 * it builds a fresh ToursFragment with that entry's view model and uses the entry's title as the
 * tab label. Pages are created on demand, so the state-saving base class can drop and rebuild
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Fragments
{
    public class ToursFragmentAdapter : FragmentStatePagerAdapter
    {
        public IEnumerable<FragmentInfo> Fragments { get; }

        /// <summary>
        /// Count and ElementAt re-enumerate Fragments on every call, so the sequence must yield the
        /// same items in the same order each time.
        /// </summary>
        public override int Count => Fragments.Count();

        protected ToursFragmentAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public ToursFragmentAdapter(FragmentManager fragmentManager, IEnumerable<FragmentInfo> fragments) : base(fragmentManager)
        {
            Fragments = fragments;
        }

        public override Fragment GetItem(int position)
        {
            var fragmentInfo = Fragments.ElementAt(position);
            // An entry whose view model is not a ToursViewModel produces a fragment with a null
            // view model.
            return new ToursFragment {ViewModel = fragmentInfo.ViewModel as ToursViewModel};
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(Fragments.ElementAt(position).Title);
        }
        
        /// <summary>
        /// A NullReferenceException from the base commit is caught and ignored; any other exception
        /// still propagates.
        /// </summary>
        public override void FinishUpdate(ViewGroup container)
        {
            try
            {
                base.FinishUpdate(container);
            }
            catch (System.NullReferenceException)
            {
                
            }
        }
    }
}
