/*
 * Writes chosen device records to a folder the user picks, either as ';'-separated text tables or
 * as one line-graph image per item series. ToTarget loads the selection, asks for the folder and
 * remembers it in the setup, then walks each device's sets, lists and values. Table turns one
 * value into rows and WriteImage renders one series to a bitmap file; both read item fields by
 * reflection through Fields. FilePath replaces characters that file names do not allow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;
using UniversalStorageV4.Main;
using XUtils.Graph.VersionV2;

namespace UniversalStorageV4.ExportImport
{
    /// <summary>
    /// Export of chosen records: tables for Excel (';'-separated .csv, one per record or one per
    /// value) or one line graph per item series (image).
    /// </summary>
    public static class Export
    {
        public static bool ToTarget(StorageMain storage, string directory, SetupExport setup)
        {
            StorageDataValueInfo[] infos = null;
            // Stops with false when loading reports false; the selection is offered at the level
            // of many devices.
            if (!storage.LoadWithProgress("Export", Constants.EnumSelectLevelType.DeviceMany, ref infos)) { return false; }

            // An empty directory argument falls back to the last export folder kept in the setup.
            OpenFolderDialog dlg = new OpenFolderDialog() { InitialDirectory = string.IsNullOrEmpty(directory) ? setup.lastExportDir : directory };
            if (dlg.ShowDialog(storage.Owner) != true) { return false; }
            directory = setup.lastExportDir = dlg.FolderName;

            foreach (StorageDataValueInfo info in infos)
            {
                DataValueInfoDevice device = info.value.dataValue as DataValueInfoDevice;
                if (device == null) { continue; }

                // Date and time use hyphens, yyyy-MM-dd HH-mm-ss, because colons are not allowed
                // in file names.
                string name = device.Name + " " + device.DateTime.ToString("yyyy-MM-dd HH-mm-ss");
                List<string> lines = new List<string>();
                foreach (DataValueInfoSet set in device.Items)
                    foreach (DataValueInfoList list in set.Items)
                        foreach (DataValueExtBase value in list.Items)
                        {
                            string part = name + " " + set.Name + " " + list.Name + " " + value.Name;
                            // Three outputs: one image per series, one csv per value, or otherwise
                            // all values of a device gathered into lines and written as one csv
                            // after the loops.
                            if (setup.mainTarget == SetupExport.EnumMainTarget.Images)
                            {
                                // Only item collections with at least one item are drawn, since
                                // WriteImage reads the first item; plain values give no image.
                                if (value is DataValueItemsAnyValueBase items && items.ValueCount > 0) { WriteImage(FilePath(directory, part, setup.imageType.ToString()), items, setup); }
                            }
                            else if (setup.numberOfFiles == SetupExport.EnumNumberOfFiles.DataSetToManyFile) { File.WriteAllLines(FilePath(directory, part, "csv"), Table(value, setup)); }
                            else
                            {
                                // Each block starts with a set;list;value header row and ends with
                                // an empty line before the next block.
                                lines.Add(set.Name + ";" + list.Name + ";" + value.Name);
                                lines.AddRange(Table(value, setup));
                                lines.Add(string.Empty);
                            }
                        }
                // A device that produced no lines, as in image or many-files mode, gets no
                // combined file.
                if (lines.Count > 0) { File.WriteAllLines(FilePath(directory, name, "csv"), lines); }
            }
            return true;
        }

        static string FilePath(string directory, string name, string extension)
        {
            // e.g. "a/b" becomes "a_b".
            foreach (char c in Path.GetInvalidFileNameChars()) { name = name.Replace(c, '_'); }
            return Path.Combine(directory, name + "." + extension.ToLowerInvariant());
        }

        /// <summary>
        /// Value fields of an item (without its time).
        /// </summary>
        static FieldInfo[] Fields(ItemAnyValueBase item)
        {
            // Public fields in reflection order, minus the one named time, so timed items give
            // only their values.
            return item.GetType().GetFields().Where(f => f.Name != "time").ToArray();
        }

        /// <summary>
        /// One row per item: time (as set up) and the item's values; a plain value gives one row.
        /// </summary>
        static List<string> Table(DataValueExtBase value, SetupExport setup)
        {
            List<string> rows = new List<string>();
            DataValueItemsAnyValueBase items = value as DataValueItemsAnyValueBase;
            if (items == null)
            {
                // A value that is not an item collection gives a single row, its ToString.
                rows.Add(value.ToString());
                return rows;
            }

            ItemAnyValueBase[] all = items.ValuesBase;
            foreach (ItemAnyValueBase item in all)
            {
                List<string> cells = Fields(item).Select(f => System.Convert.ToString(f.GetValue(item), CultureInfo.InvariantCulture)).ToList();
                if (item is ItemTimeSpanValueBase itemTime && setup.timeToOutput != SetupExport.EnumTimeToOutput.NoTime)
                {
                    // FromZero subtracts the first item's time, e.g. items at 5.2 s and 5.7 s give
                    // 0 and 0.5 s.
                    TimeSpan time = setup.timeToOutput == SetupExport.EnumTimeToOutput.FromZero ? itemTime.time - ((ItemTimeSpanValueBase)all[0]).time : itemTime.time;
                    // The time goes in the first cell: truncated whole milliseconds, seconds with
                    // three decimals, or the constant format, e.g. 1.5 s gives 1500, 1.500 or
                    // 00:00:01.5000000.
                    cells.Insert(0, setup.timeFormat == SetupExport.EnumTimeFormat.IntMillis ? ((long)time.TotalMilliseconds).ToString(CultureInfo.InvariantCulture)
                        : setup.timeFormat == SetupExport.EnumTimeFormat.FloatSeconds ? time.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture)
                        : time.ToString("c", CultureInfo.InvariantCulture));
                }
                rows.Add(string.Join(";", cells));
            }
            return rows;
        }

        /// <summary>
        /// Line graph of the numeric fields of the items, 800 x 400 times ImageSizeTimes.
        /// </summary>
        static void WriteImage(string file, DataValueItemsAnyValueBase items, SetupExport setup)
        {
            ItemAnyValueBase[] all = items.ValuesBase;
            // Series come from the first item's primitive fields only, and each item is read with
            // those same fields.
            FieldInfo[] fields = Fields(all[0]).Where(f => f.FieldType.IsPrimitive).ToArray();
            double[][] series = fields.Select(f => all.Select(i => System.Convert.ToDouble(f.GetValue(i), CultureInfo.InvariantCulture)).ToArray()).ToArray();
            // Items without a primitive field, such as string items, produce no file.
            if (series.Length == 0) { return; }

            int times = Math.Max(1, setup.imageSizeTimes);
            double width = 800 * times, height = 400 * times;
            double min = series.Min(s => s.Min()), max = series.Max(s => s.Max());
            // A flat series gets range 1 so the division stays finite, and it is drawn along the
            // bottom edge.
            double range = max > min ? max - min : 1;
            // Points spread evenly over the width, e.g. 5 items at 800 px give step 200 and x = 0,
            // 200, …, 800.
            double step = all.Length > 1 ? width / (all.Length - 1) : width;

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                for (int k = 0; k < series.Length; k++)
                {
                    Pen pen = new Pen(new SolidColorBrush(GraphSimpleUtils.GetColor(k)), times);
                    for (int i = 1; i < series[k].Length; i++)
                    {
                        // Y is flipped: min maps to height, the bottom, and max to 0, the top.
                        dc.DrawLine(pen, new Point((i - 1) * step, height - (series[k][i - 1] - min) / range * height), new Point(i * step, height - (series[k][i] - min) / range * height));
                    }
                }
            }
            // At 96 dpi one pixel equals one device-independent unit, so the bitmap is exactly
            // width by height pixels.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            // Png is used for any image type other than Bmp, Jpg and Gif.
            BitmapEncoder encoder = setup.imageType == SetupExport.EnumImageTypes.Bmp ? new BmpBitmapEncoder()
                : setup.imageType == SetupExport.EnumImageTypes.Jpg ? new JpegBitmapEncoder()
                : setup.imageType == SetupExport.EnumImageTypes.Gif ? (BitmapEncoder)new GifBitmapEncoder() : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(file)) { encoder.Save(stream); }
        }
    }
}
