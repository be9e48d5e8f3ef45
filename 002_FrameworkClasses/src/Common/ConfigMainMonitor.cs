/*
 * Defines XML-serializable monitor settings. SetupMonitor holds the chosen parameter set, a
 * patient distance, one monitor's MonitorParams and two scale factors. MonitorsTypesAndFiles lists
 * monitor types, each naming a file. The MonitorsParams attached to a type is marked [XmlIgnore],
 * so it is neither read from nor written to that list's XML. MonitorParams describes one display's
 * firm, type, panel, size, ratio, resolution and physical size, and its ToString builds a one-line
 * description.
 */
using FrameworkClasses.Common;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrameworkClasses.Common {

    public class SetupMonitor {
        public enum EnSetType {
            ParamsA,
            ParamsB
        }

        [XmlElement("MonitorSetType")]
        public EnSetType MonitorSetType { get; set; }

        /// <summary>
        /// Defaults to 50 when the element is missing from the XML.
        /// </summary>
        [XmlElement("PatientDistance")]
        public int patientDistance = 50;

        [XmlElement("MonTypeAType")]
        public string MonTypeAType = "---";

        [XmlElement("MonTypeAParams")]
        public MonitorParams MonTypeAParams = new MonitorParams();

        [XmlElement("MonTypeBHorScale")]
        public double MonTypeBHorScale = 1;

        [XmlElement("MonTypeBVerScale")]
        public double MonTypeBVerScale = 1;

    }



    public class MonitorsTypesAndFiles{
        [XmlArray("Monitors")]
        [XmlArrayItem("MonitorsType",typeof(MonitorsType))]
        public List<MonitorsType> monitorsFiles;
    }

    public class MonitorsType{
        [XmlAttribute("MonitorsType")]
        public string monitorsType = string.Empty;

        [XmlAttribute("MonitorsFile")]
        public string monitorsFile = string.Empty;

        [XmlIgnore]
        public MonitorsParams monitorsParams;

        /// <summary>
        /// Returns monitorsType alone, so the type name is what appears wherever the object is
        /// turned into text.
        /// </summary>
        public override string ToString(){
            return monitorsType;
        }
    }



    public class MonitorsParams{
        [XmlArray("Monitors")]
        [XmlArrayItem("MonitorParams", typeof(MonitorParams))]
        public List<MonitorParams> Monitors = new List<MonitorParams>();
        
    }

    public class MonitorParams{
        [XmlIgnore]
        public const string vlastni = "Vlastni nastaveni";

        [XmlAttribute("Firm")]
        public string firm = string.Empty;

        [XmlAttribute("Type")]
        public string type = string.Empty;
     
        [XmlAttribute("Panel")]
        public string panel = string.Empty;
         
        [XmlAttribute("Size")]
        public string size = string.Empty;
         
        [XmlAttribute("Ratio")]
        public string ration = string.Empty;
          
        /// <summary>
        /// The defaults of 801 x 601 pixels and 50 x 30 cm apply when these attributes are missing.
        /// </summary>
        [XmlAttribute("ResWidth")]
        public ushort resWidth = 801;
       
        [XmlAttribute("ResHeight")]
        public ushort resHeight= 601;

        [XmlAttribute("SizeWidth")]
        public float sizeWidth = 50;
      
        [XmlAttribute("SizeHeight")]
        public float sizeHeight = 30;

        [XmlIgnore]
        public bool stored = false;

        /// <summary>
        /// If firm begins with the marker text, only firm is returned. Otherwise all fields are
        /// joined: firm A, type B, panel C, size 24, ratio 16:9, 1920 x 1080 and 53.1 x 29.9 give A
        /// B C 24" 16:9 [ 1920 x 1080 ] ( 53.1 x 29.9 cm ). F1 rounds the sizes to one decimal in
        /// the current culture.
        /// </summary>
        public override string ToString(){
            if( firm.StartsWith( vlastni)){
                return firm;
            }
            return firm + " " + type + " " + panel + " " + size + "\" " + ration + " [ " + resWidth.ToString() + " x " + resHeight.ToString() + " ] ( " + sizeWidth.ToString("F1") + " x " + sizeHeight.ToString("F1") + " cm )"; 
        }

        public MonitorParams() {
            
        }

        /// <summary>
        /// Copies the nine serialized values from the source; stored is not copied and stays false.
        /// A null argument throws NullReferenceException.
        /// </summary>
        public MonitorParams( MonitorParams monitorParamsIn) {
            this.firm = monitorParamsIn.firm;
            this.type = monitorParamsIn.type;
            this.panel = monitorParamsIn.panel;
            this.size = monitorParamsIn.size;
            this.ration = monitorParamsIn.ration;
            this.resWidth = monitorParamsIn.resWidth;
            this.resHeight = monitorParamsIn.resHeight;
            this.sizeWidth = monitorParamsIn.sizeWidth;
            this.sizeHeight = monitorParamsIn.sizeHeight;
        }


    }

    

}
