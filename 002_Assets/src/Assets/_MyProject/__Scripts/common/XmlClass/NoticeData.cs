using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.AccessControl;

namespace XmlClass
{
    // 현재는 하나의 XML만을 사용하고 있으므로 나중에 추가될 기능은 보장하지 못한다.
    [Serializable]
    [XmlRoot("ROOT")]
    public class NoticeData
    {
        /// <summary>
        /// Maps ROOT/NOTICES/NOTICE elements, each read as the same Popup type that marketing
        /// popups use.
        /// </summary>
        [XmlArrayItem("NOTICE")]
        [XmlArray("NOTICES")]
        public List<Popup> listNotice { get; set; }

        public override string ToString()
        {
            string strText = "Count:" + listNotice.Count + "\n";
            foreach (Popup obj in listNotice)
            {
                strText += obj.ToString() + "\n";
            }
            return strText;
        }
    }
}
