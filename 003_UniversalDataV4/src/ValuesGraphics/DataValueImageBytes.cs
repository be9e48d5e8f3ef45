/*
 * Holds an image as its encoded file bytes and decodes them only when a bitmap is requested; each
 * read of either bitmap property decodes the bytes again into a new object.
 */
using System.IO;
using System.Windows.Media.Imaging;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.ValuesGraphics
{
    /// <summary>
    /// Image kept as its file bytes (png, jpg, ...)
    /// </summary>
    public class DataValueImageBytes : DataValueExtBase
    {
        public DataValueImageBytes(string name, byte[] value) : base(EnumDataValueType.Img | EnumDataValueType.Byt, name) { Value = value; }

        public byte[] Value { get; set; }

        public BitmapImage ValueAsBitmapImage
        {
            get
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad decodes the whole stream during EndInit, and Freeze makes the result
                // read-only and usable from other threads.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = new MemoryStream(Value);
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }

        public WriteableBitmap ValueAsWriteableBitmap => new WriteableBitmap(ValueAsBitmapImage);
    }
}
