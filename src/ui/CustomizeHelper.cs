/*
 * Small static helpers for customization: changeImage swaps an ImageBrush's picture for a bitmap
 * loaded from a URI, and changeTransform resets a TransformGroup's first ScaleTransform to scale
 * 1.
 */
using SIW.entity;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SIW.util;
using System.Windows.Media.Animation;
using System.Windows;

namespace SIW.ui
{
    class CustomizeHelper
    {
        static void changeTransform(Transform rt)
        {
            foreach (Transform t in ((TransformGroup)rt).Children)
            {
                if (t is ScaleTransform)
                {
                    ((ScaleTransform)t).ScaleX = 1;
                    ((ScaleTransform)t).ScaleY = 1;
                    return;
                }
            }
        }

        public static void changeImage(ImageBrush ib, Uri uri)
        {
            ib.ImageSource = new BitmapImage(uri);
        }
    }
}
