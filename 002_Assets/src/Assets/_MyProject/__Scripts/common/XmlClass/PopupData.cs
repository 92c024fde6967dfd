using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.AccessControl;

namespace XmlClass
{
    [Serializable]
    [XmlRoot("ROOT")] 
    public class PopupData
    {
        /// <summary>
        /// Maps ROOT/POPUPS/POPUP elements. Each one is a Popup, the same type notices use.
        /// </summary>
        [XmlArrayItem("POPUP")]
        [XmlArray("POPUPS")]
        public List<Popup> listPopup { get; set; }

        public override string ToString()
        {
            string strText = "Count:" + listPopup.Count + "\n";
            foreach (Popup obj in listPopup)
            {
                strText += obj.ToString() + "\n";
            }
            return strText;
        }
    }
}
