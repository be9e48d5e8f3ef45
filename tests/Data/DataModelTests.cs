/*
 * Tests that the measurement data model keeps its content through XML: a task result is built with
 * MeasureData, written to XML and parsed back, and single values are read from attributes, cloned
 * and copied. ToXml and FromXml are the serialize and parse halves that every test shares. The
 * first test compares the re-written XML with the first text and then checks names, info group
 * items, list order and series values one by one. The remaining tests check attribute parsing with
 * xsi:type, clone independence, enum attributes and index lookup on a 3D point.
 */
using System;
using System.Linq;
using UniversalDataV4.Constants;
using UniversalDataV4.Measure;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;
using XUtils.Xml;
using Xunit;

namespace Tests.Data
{
    public class DataModelTests
    {
        // As FrameworkCommon.DataToServerClass writes a task result for the server (no XML declaration)
        static string ToXml<T>(T value) => XmlSerialization.ClassToXmlString<T>(value, XmlSerialization.EnumParams.OmitXmlDescription);

        /// <summary>
        /// Parses the XML back into T with XmlSerialization; the class constraint holds because the
        /// result can be null.
        /// </summary>
        static T FromXml<T>(string xml) where T : class => XmlSerialization.XmlStringToClass<T>(xml);

        [Fact]
        public void TaskResult_SurvivesXmlRoundTrip()
        {
            // built as TaskClassBase and the Fixation task build it
            var measure = new MeasureData("Fixation");
            // The list names are given in this order, and the round-trip test expects the set's
            // lists to come back in the same order.
            measure.AddListNames(new[] { "CrossAngle", "User" });
            measure.Count = 1;
            measure.Start();
            measure.AddSet("1");
            // GetOrCreate first finds or adds the TaskParams group and then its Points item; the 7
            // set here is read back later through GetGroupAndItem.
            measure.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.TaskParams)
                .Items.GetOrCreate<DataValuePrimitiveInt32>(ConstantItems.Device.InfoGroups.TaskParamsDataNames.Points).Value = 7;
            measure.AddValueToList("CrossAngle", new DataValueItemsTimeSpanPrimitiveInt32("Angle"));
            measure.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32() { Name = "User" });
            // Index 0 is the first value added to the CrossAngle list, the Angle series, which
            // gets the pair 45 at 1500 ms.
            measure.AddItemTimeSpanValue("CrossAngle", 0, new ItemTimeSpanPrimitiveInt32(45, TimeSpan.FromMilliseconds(1500)));
            measure.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32(-3, 20, TimeSpan.FromSeconds(2)));
            // A second point goes into the same User series, so the series holds two entries, at 2
            // s and then at 4 s.
            measure.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32(5, -8, TimeSpan.FromSeconds(4)));

            // Only the Device is serialized, because it holds the info groups, the sets and their
            // lists.
            string xml = ToXml(measure.Device);
            var device = FromXml<DataValueInfoDevice>(xml);

            // Writing the parsed device again must give the same text, so any field dropped or
            // changed while reading shows up here.
            Assert.Equal(xml, ToXml(device));
            Assert.Equal("Fixation", device.Name);
            Assert.Equal(measure.Device.DateTime, device.DateTime);
            Assert.Equal(7, device.InfoGroups.GetGroupAndItem<DataValuePrimitiveInt32>(ConstantItems.Device.InfoGroups.Names.TaskParams, ConstantItems.Device.InfoGroups.TaskParamsDataNames.Points).Value);
            var set = Assert.Single(device.Items);
            Assert.Equal(new[] { "CrossAngle", "User" }, set.Items.Select(l => l.Name));
            var angle = (DataValueItemsTimeSpanPrimitiveInt32)set.Items.Get<DataValueInfoList>("CrossAngle").Items[0];
            Assert.Equal((45, TimeSpan.FromMilliseconds(1500)), (angle.Values[0].value, angle.Values[0].time));
            var user = Assert.IsType<DataValueItemsTimeSpanPoint2DInt32>(Assert.Single(set.Items.Get<DataValueInfoList>("User").Items));
            // The series type is two flags combined with OR: a time-span series of 2D points, and
            // Int32 values.
            Assert.Equal(ConstantTypes.EnumDataValueType.ItmsTmsPnt2D | ConstantTypes.EnumDataValueType.I32, user.DataValueType);
            // Times are compared as TotalSeconds, so 2 s and 4 s become 2.0 and 4.0 in the
            // expected tuples.
            Assert.Equal(new[] { (-3, 20, 2.0), (5, -8, 4.0) }, user.Values.Select(p => (p.valueX, p.valueY, p.time.TotalSeconds)));
        }

        [Fact]
        public void Values_ReadFromXmlAttributes()
        {
            // xsi:type makes parsing into the base type DataValueExtBase give a
            // DataValuePrimitiveInt32, and its value comes from the V attribute.
            var primitive = FromXml<DataValueExtBase>("<DataValueExtBase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"DataValuePrimitiveInt32\" Name=\"Points\" V=\"-42\" />");
            Assert.Equal(-42, Assert.IsType<DataValuePrimitiveInt32>(primitive).Value);
            Assert.Equal("Points", primitive.Name);

            // The Vx, Vy and Vz attributes are parsed as doubles, so "-2" becomes -2.0 and the
            // exponent form "1E-3" becomes 0.001.
            var point = FromXml<DataValuePoint3DDouble>("<DataValuePoint3DDouble Vx=\"1.5\" Vy=\"-2\" Vz=\"1E-3\" />");
            Assert.Equal((1.5, -2.0, 0.001), (point.ValueX, point.ValueY, point.ValueZ));
        }

        [Fact]
        public void Clone_OfPrimitive_IsEqualAndSeparate()
        {
            var value = new DataValuePrimitiveString("Desc", "abc") { DateTime = new DateTime(2020, 1, 2) };
            // Clone is typed as the base class, so IsType checks the runtime type and casts to it.
            var clone = Assert.IsType<DataValuePrimitiveString>(value.Clone());
            Assert.NotSame(value, clone);
            Assert.Equal((value.Name, value.DateTime, value.DataValueType, "abc"), (clone.Name, clone.DateTime, clone.DataValueType, clone.Value));
            // Changing the clone must leave the original at "abc", which shows the two objects
            // hold separate values.
            clone.Value = "changed";
            Assert.Equal("abc", value.Value);
        }

        [Fact]
        public void Enum_CopyKeepsValue_AndNoValueWritesNoAttribute()
        {
            // The copy constructor must keep the enum value of its source.
            var copy = new DataValueEnum(new DataValueEnum("Day", DayOfWeek.Friday));
            Assert.Equal(DayOfWeek.Friday, copy.Value);
            Assert.Contains("V=\"Friday\"", ToXml<DataValueExtBase>(copy));

            // With a null value no V attribute is written at all.
            Assert.DoesNotContain("V=", ToXml<DataValueExtBase>(new DataValueEnum("Day", null)));
        }

        [Fact]
        public void ValueAsDouble_OfPoint3D_ByIndex()
        {
            var point = new DataValuePoint3DInt32("P", 1, -2, 3);
            // Indices 0, 1 and 2 map to X, Y and Z, converted to double.
            Assert.Equal(new[] { 1.0, -2.0, 3.0 }, Enumerable.Range(0, 3).Select(point.ValueAsDouble));
            // Indices outside 0–2, above or below, give double.MaxValue rather than an exception.
            Assert.Equal(double.MaxValue, point.ValueAsDouble(3));
            Assert.Equal(double.MaxValue, point.ValueAsDouble(-1));
        }
    }
}
