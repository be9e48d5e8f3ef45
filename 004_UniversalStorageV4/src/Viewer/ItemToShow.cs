/*
 * Presents one stored data value as a display row whose texts are computed from the data field on
 * every read. The getters check the value's type and look up items in the Basic info group. When
 * something is absent they return a placeholder or empty text, and most catch exceptions so a
 * malformed record still shows. Nothing raises change notifications except OnPropertyChanged,
 * which must be called after data changes.
 */
using System;
using System.ComponentModel;
using UniversalDataV4;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;

namespace UniversalStorageV4.Viewer {
    public class ItemToShow : INotifyPropertyChanged {
        public int Number { get; set; }
        /// <summary>
        /// Set only as a side effect of reading DateTime, so it keeps its default until that getter
        /// has run on a value with a specified date.
        /// </summary>
        public DateTime dateTimeNoStr { get; set; }

        public DataValueExtBase data;
        public String Type {
            get {
                // Any exception, including one from a null data, yields the fixed error text
                // instead of the type name.
                try {
                    return " " + ConstantLanguage.ItemToStringMain(data.DataValueType, null, null, true) + " ";
                } catch {
                    return "!!! Chyba !!!";
                }
            }
        }
        public String DateTime {
            get {
                DataValueExtBase dataValueBase = data;
                // The format gives day, month and four-digit year separated by literal dots,
                // padded with spaces. When no date is specified the result is "---" and
                // dateTimeNoStr keeps its previous value.
                if ((dataValueBase != null) && dataValueBase.DateTimeXMLSpecified) {
                    dateTimeNoStr = dataValueBase.DateTime;
                    return dataValueBase.DateTime.ToString(" dd'.'MM'.'yyyy ");
                }
                return "---";
            }
        }
        public String Name {
            get {
                String result = "!!! Chyba !!!";
                try {
                    // For patients the name is rebuilt on every read and written back into
                    // data.Name, so reading this property changes the stored value. For example,
                    // "Last", "First" and degree "Dr" give "Last First (Dr)". An empty last name
                    // gives "First" with no leading space.
                    if (data.DataValueType == DataValueTypes.InfoItemPatient) {
                        InfoGroup infoGroup = ((DataValueInfoHighBase)data).InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
                        if (infoGroup != null) {
                            String name = String.Empty;
                            name += Opravy.GetNameLast(infoGroup);
                            if (!String.IsNullOrWhiteSpace(name)) name += " ";
                            name += Opravy.GetNameFirst(infoGroup);
                            UniversalDataV4.Values.DataValuePrimitiveString valueDegree = infoGroup.Items.Get<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.Degree);
                            if (valueDegree != null && !String.IsNullOrWhiteSpace(valueDegree.Value)) {
                                name = name + " (" + valueDegree.Value + ")";
                            }
                            data.Name = name;
                        }
                    }

                    // An exception thrown before this point leaves the error text. One thrown
                    // after it keeps the padded name.
                    result = " " + data.Name + " ";

                    // A task shows the "Name" item of the group found under the patient Basic key,
                    // when that item exists, instead of data.Name.
                    if (data.DataValueType == DataValueTypes.InfoItemTask) {
                        InfoGroup infoGroup = ((DataValueInfoHighBase)data).InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
                        if (infoGroup != null) {
                            DataValuePrimitiveString dataValuePrimitiveString = infoGroup.Items.Get<DataValuePrimitiveString>("Name");
                            if (dataValuePrimitiveString != null)
                                result = " " + dataValuePrimitiveString.Value + " ";
                        }
                    }
                } catch { }
                return result;
            }
        }
        public String Ident {
            get {
                try {
                    // Only patients have an identifier here. Other types and any lookup exception
                    // give an empty string.
                    if (data.DataValueType == DataValueTypes.InfoItemPatient) {
                        UniversalDataV4.Values.DataValuePrimitiveString dataValueIdent = ((DataValueInfoHighBase)data).InfoGroups.GetGroupAndItem<UniversalDataV4.Values.DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.Basic, ConstantItems.Patient.InfoGroups.BasicItems.Ident);
                        if (dataValueIdent != null)
                            return dataValueIdent.Value;
                    }
                    return String.Empty;
                } catch {
                    return String.Empty;
                }
            }
        }
        public String Note {
            get {
                try {
                    // Unlike Ident, the note is read for every info item, not only for patients.
                    if (data.IsInfoItem) {
                        UniversalDataV4.Values.DataValuePrimitiveString dataValue = ((DataValueInfoHighBase)data).InfoGroups.GetGroupAndItem<UniversalDataV4.Values.DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.Basic, ConstantItems.Patient.InfoGroups.BasicItems.Note);
                        if (dataValue != null)
                            return dataValue.Value;
                    }
                    return String.Empty;
                } catch {
                    return String.Empty;
                }
            }
        }
        public String Value {
            get {
                String value = "";
                // Info records leave this column empty; every other value shows its own ToString.
                if (!(data is UniversalDataV4.ValuesInfos.DataValueInfoHighBase)) {
                    value = data.ToString();
                }
                return value;
            }
        }
        public String SubTaskName {
            get {
                // This getter catches no exceptions, so a null data or a failing lookup reaches
                // the caller instead of yielding "---".
                if (data.DataValueType == DataValueTypes.InfoItemTask) {
                    InfoGroup infoGroup = ((DataValueInfoHighBase)data).InfoGroups.Get(ConstantItems.Device.InfoGroups.Names.TaskType);
                    if (infoGroup != null) {
                        DataValuePrimitiveString dataValuePrimitiveString = infoGroup.Items.Get<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.SubTaskName);
                        if (dataValuePrimitiveString != null)
                            return dataValuePrimitiveString.Value;
                    }
                }
                return "---";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises notifications for five computed properties: DateTime, Name, SubTaskName, Ident
        /// and Note. Bindings to Type and Value are not refreshed by this call.
        /// </summary>
        public void OnPropertyChanged() {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DateTime"));
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("SubTaskName"));
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Ident"));
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Note"));
        }
    }
}
