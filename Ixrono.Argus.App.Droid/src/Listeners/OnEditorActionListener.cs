/*
 * Adapts a delegate to Android's TextView.IOnEditorActionListener. Each editor action hands the
 * action id and key event to the delegate, and its result tells Android whether the action was
 * handled; the TextView is not passed on.
 */
using System;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using KeyEvent = Android.Views.KeyEvent;

namespace Ixrono.Argus.App.Droid.Listeners
{
    public class OnEditorActionListener : Java.Lang.Object, TextView.IOnEditorActionListener
    {
        private readonly Func<ImeAction,KeyEvent,bool> _action;
        public OnEditorActionListener(Func<ImeAction, KeyEvent, bool> action)
        {
            _action = action;
        }
        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            return _action(actionId, e);
        }
    }
}
