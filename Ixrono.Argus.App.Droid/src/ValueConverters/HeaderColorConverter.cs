/*
 * Picks a header color from two flags: the bound bool and a bool passed as the converter
 * parameter. The four combinations map to four color resources, each looked up against the
 * application context.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using AndroidX.Core.Content;
using MvvmCross.Converters;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    public class HeaderColorConverter: MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter reads as false and gives the non-light colors; a boxed value that
            // is not a bool fails this unboxing cast.
            var isLight = ((bool?) parameter).GetValueOrDefault();

            if (value == false)
            {
                if (!isLight)
                {
                    return GetColor(Resource.Color.cardViewGrey);
                }

                return GetColor(Resource.Color.lightLayout);
            }

            if (!isLight)
            {
                return GetColor(Resource.Color.cardFrameColor);
            }

            return GetColor(Resource.Color.scanCardViewGreen);

        }

        private static Color GetColor(int resourceId)
        {
            // ContextCompat returns a packed ARGB int, which is wrapped in an Android Color; the
            // application context means no activity is needed.
            return new Color(ContextCompat.GetColor(Application.Context, resourceId));
        }
    }
}
