/*
 * Captures a WPF element as a bitmap and either saves it as a PNG file chosen in a save dialog or
 * puts it on the clipboard. For a file, it offers the on-screen size or widths of 800, 640 or 320
 * pixels, scales the element through its LayoutTransform while rendering, and remembers the chosen
 * folder for the next dialog. For the clipboard, it renders at on-screen size and copies either
 * the image itself or a PNG file written to fileName.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FrameworkClasses.Common.WIN
{
    public class FrameworkPrintOrPicture
    {
        /// <summary>
        /// Shared by every call; it starts empty and is updated to the folder of each saved file.
        /// </summary>
        public static string LastDir = string.Empty;

        //
        // Summary:
        //     Cil a zpusob ulozeni obrazku. Spodni bajt (ToMask) vybira cil,
        //     vyssi bity urcuji format pro clipboard.
        [Flags]
        public enum EnumTarget : uint
        {
            //
            // Summary:
            //     K souboru
            ToFile = 1u,
            //
            // Summary:
            //     Do clipboardu
            ToClipboard = 2u,
            //
            // Summary:
            //     Maska pro výběr z hodnot
            ToMask = 255u,
            //
            // Summary:
            //     Jako obrázek do clipboardu
            AsImage = 256u,
            //
            // Summary:
            //     Jako Png soubor do clipboardu
            AsFilePng = 512u
        }

        //     Vstup je FrameworkElement
        public static void ElementToImage(EnumTarget param, FrameworkElement element, string fileName = null)
        {
            #region Kopirovani souboru

            // Only the low byte is compared, and it must be exactly ToFile. ToFile | AsImage still
            // saves a file, but ToFile | ToClipboard (3) matches neither branch.
            if ((param & EnumTarget.ToMask) == EnumTarget.ToFile)
            {
                if (string.IsNullOrWhiteSpace(fileName)) { fileName = "Obrazek"; }

                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = fileName;

                // The on-screen size, truncated to whole pixels, is taken before any scaling and
                // is the base for the bitmap size later.
                int w = (int)element.ActualWidth;
                int h = (int)element.ActualHeight;

                StringBuilder buf = new StringBuilder();

                double fact = 1;
                // Builds four description|pattern pairs, and each scaled entry states its height
                // from the aspect ratio. For a 1000x500 element, the 800 option gives 800x400, 640
                // gives 640x320 and 320 gives 320x160.
                buf.Append("Format 'Png' (velikost: ").Append((int)element.ActualWidth).Append("x").Append((int)element.ActualHeight).Append(" bodu, prima kopie obrazovky / zobrazeni)|*.png");

                fact = 800.0 / element.ActualWidth;
                buf.Append("|Format 'Png' (velikost: ").Append("800").Append("x").Append((int)(element.ActualHeight * fact)).Append(" bodu)|*.png"); fact = 640.0 / element.ActualWidth;
                buf.Append("|Format 'Png' (velikost: ").Append("640").Append("x").Append((int)(element.ActualHeight * fact)).Append(" bodu)|*.png"); fact = 320.0 / element.ActualWidth;
                buf.Append("|Format 'Png' (velikost: ").Append("320").Append("x").Append((int)(element.ActualHeight * fact)).Append(" bodu)|*.png");

                dlg.Filter = buf.ToString();
                dlg.AddExtension = true;
                dlg.InitialDirectory = FrameworkPrintOrPicture.LastDir;
                dlg.FilterIndex = 0;

                bool? dlgret = dlg.ShowDialog();
                // Only an explicit false from the dialog aborts.
                if (dlgret == false) return;
                FrameworkPrintOrPicture.LastDir = System.IO.Path.GetDirectoryName(dlg.FileName);

                var encoder = new PngBitmapEncoder();
                fact = 1;
                // FilterIndex counts from 1, so the first entry, like any index outside 2 to 4,
                // keeps fact at 1 and renders at on-screen size.
                switch (dlg.FilterIndex)
                {
                    case 2: fact = 800.0 / element.ActualWidth; break;
                    case 3: fact = 640.0 / element.ActualWidth; break;
                    case 4: fact = 320.0 / element.ActualWidth; break;
                }

                var orgTransform = element.LayoutTransform;
                // Scaling through LayoutTransform with top-left alignment makes the rendered
                // content fill the bitmap from its origin. These properties are restored once the
                // bitmap is rendered, before the file is written.
                element.LayoutTransform = new ScaleTransform(fact, fact);
                var org_HorizontalAlignment = element.HorizontalAlignment;
                var org_VerticalAlignment = element.VerticalAlignment;
                element.HorizontalAlignment = HorizontalAlignment.Left;
                element.VerticalAlignment = VerticalAlignment.Top;

                // Runs a layout pass so the scaled size is in effect when the bitmap renders.
                element.UpdateLayout();

                // At 96 DPI one device-independent unit is one pixel, so a 1000x500 element with
                // the 800 option becomes an 800x400 bitmap.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)(w * fact), (int)(h * fact), 96d, 96d, System.Windows.Media.PixelFormats.Default);
                renderBitmap.Render(element);

                element.LayoutTransform = orgTransform;
                element.HorizontalAlignment = org_HorizontalAlignment;
                element.VerticalAlignment = org_VerticalAlignment;
                element.UpdateLayout();

                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                // FileMode.Create replaces an existing file of the same name.
                using (var stream = System.IO.File.Open(dlg.FileName, System.IO.FileMode.Create))
                {
                    encoder.Save(stream);
                }
            }
            #endregion

            #region Copy to Clipboard
            // This branch is independent of the file branch; it always renders at the element's
            // on-screen size, with no dialog.
            if ((param & EnumTarget.ToMask) == EnumTarget.ToClipboard)
            {
                int w = (int)element.ActualWidth;
                int h = (int)element.ActualHeight;
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap(w, h, 96d, 96d, System.Windows.Media.PixelFormats.Default);
                renderBitmap.Render(element);

                // AsImage is checked first, so if both format bits are set only the image is
                // copied. With neither bit set, the rendered bitmap is discarded.
                if ((param & EnumTarget.AsImage) == EnumTarget.AsImage)
                {
                    System.Windows.Clipboard.SetImage(renderBitmap);
                }
                else if ((param & EnumTarget.AsFilePng) == EnumTarget.AsFilePng)
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                    // Writes the PNG to fileName first, replacing any existing file, and then
                    // passes that path to the clipboard helper.
                    using (var stream = System.IO.File.Open(fileName, System.IO.FileMode.Create))
                    {
                        encoder.Save(stream);
                    }
                    XUtils.Others.Clipboard.StoreFile(fileName);
                }
            }
            #endregion
        }
    }
}
