/*
 * Turns server XML into objects. Popup describes one popup banner with a start time, an end time
 * and a platform flag, which Check combines to decide whether it shows now. Loader wraps the root
 * content of popup and notice lists in an extra element, then deserializes it with XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;


namespace XmlClass
{
	[Serializable]
	public class Popup
	{
		public Popup() {}
		
		/// <summary>
		/// Both fields start at DateTime.MinValue until the setters run, so Check returns false for
		/// an entry missing either date.
		/// </summary>
		DateTime _Datestart = new DateTime();
		DateTime _Dateend = new DateTime();

		[XmlElement("VERSION")]
		public string Version { get; set; }

		[XmlElement("FLAG")]
		public int Flag { get; set; }
		
		[XmlElement("INDEX")]
		public int Index { get; set; }
		
		[XmlElement("TYPE")]
		public int Type { get; set; }

		[XmlElement("NO")]
		public int No { get; set; }

		[XmlElement("DATESTART")]
		public string Datestart {
			get {
				return _Datestart.ToString();
			}

			// Expects at least twelve digits, read in order as year, month, day, hour and minute;
			// seconds are always zero. Shorter text makes Substring throw, and non-digits make
			// int.Parse throw.
			set {
				// "201311051831"
				string val = value;

				_Datestart = new DateTime( 
					int.Parse(val.Substring(0, 4)),
					int.Parse(val.Substring(4, 2)),
					int.Parse(val.Substring(6, 2)),
					int.Parse(val.Substring(8, 2)),
					int.Parse(val.Substring(10, 2)),
					0
				  );
			}
		}

		[XmlElement("DATEEND")]
		public string Dateend {
			get {
				return _Dateend.ToString();
			}

			set {
				// "201311051831"
				string val = value;

				_Dateend = new DateTime(
					int.Parse(val.Substring(0, 4)),
					int.Parse(val.Substring(4, 2)),
					int.Parse(val.Substring(6, 2)),
					int.Parse(val.Substring(8, 2)),
					int.Parse(val.Substring(10, 2)),
					0
				  );
			}
		}

		[XmlElement("IMAGE")]
		public string Image { get; set; }

		[XmlIgnore]
		public string Path { get { return Image; } }	// 배너 이미지 주소

		[XmlElement("MESSAGE")]
		public string Message { get; set; }

		[XmlElement("LINK")]
		public string Link { get; set; }

		// Popup a를 자신의 수로 정렬한다. return 값이 작은 게 자신의 앞쪽으로 정렬
		public static int CompareNo(Popup a, Popup b) {
			return a.No - b.No;
		}

		public bool Check()
		{
			// Both bounds are exclusive and are compared with local time.
			if (_Datestart < DateTime.Now && _Dateend > DateTime.Now)
			{
				// Flag 0 never shows, 2 shows only on iPhone, 3 shows only on Android, and 1 or
				// any other value always shows.
				switch (this.Flag)
				{
					// Android = 8, IPhonePlayer = 11
					default:
					return true;

					case 0:
					return false;

					case 1:
					return true;

					case 2: // 아이폰 전용
					if(Application.platform == RuntimePlatform.IPhonePlayer)
					{
						return true;
					}
					return false;

					case 3:
					if(Application.platform == RuntimePlatform.Android)
					{
						return true;
					}
					return false;
				}
			}

			return false;
		}
		
		public override string ToString()
		{
			return String.Format(
							"Version:{0}, Flag:{1}, Index:{2}, Type:{3}, Datestart:{4}, Dateend:{5}, Image:{6}, Message:{7}, Link:{8}",
							this.Version,
							this.Flag,
							this.Index,
							this.Type,
							this.Datestart,
							this.Dateend,
							this.Image,
							this.Message,
							this.Link
			   );
		}
	}

	public class Loader
	{
		/// <summary>
		/// For PopupData and NoticeData every &lt;ROOT&gt; and &lt;/ROOT&gt; is wrapped, so
		/// elements directly under ROOT end up inside POPUPS or NOTICES; other types are parsed
		/// unchanged.
		/// </summary>
		public static T Load<T>(string strXml)
		{
			// Generic Type의 클래스 명 추출
			string clsName = typeof(T).Name;

			// 추출한 클래스명을 기반으로 Xml 데이터 처리
			if(clsName == "PopupData")
			{
				strXml = strXml.Replace("<ROOT>", "<ROOT><POPUPS>");
				strXml = strXml.Replace("</ROOT>", "</POPUPS></ROOT>");
			}
			else if(clsName == "NoticeData")
			{
				strXml = strXml.Replace("<ROOT>", "<ROOT><NOTICES>");
				strXml = strXml.Replace("</ROOT>", "</NOTICES></ROOT>");
			}

			// Xml 텍스트를 객체로 역직렬화하여 반환
			XmlSerializer xs = new XmlSerializer(typeof(T));
			XmlReaderSettings settings = new XmlReaderSettings();
			// With no resolver set, external entities and DTD references are not fetched.
			settings.XmlResolver = null;
			
			// Malformed XML makes Deserialize throw InvalidOperationException.
			return (T) xs.Deserialize(XmlReader.Create(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(strXml)), settings));
		}
	}
}
