/*
 * Shows scrolling credits. Show(true) loads the XML resource Common/Notice/Credit into a
 * CreditRoot and instantiates one label per entry in the grid. Update moves the scroll root up by
 * delay units per second and hides the view once it passes fMaxHeight; a click hides it too.
 * Hiding destroys the active labels, keeping the inactive template.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;

public class NGCredit : MonoBehaviour 
{
	[Serializable]
	[XmlRoot("CreditRoot")]
		public class CreditRoot
	{
		[XmlAttribute("delay")]		public float delay;

		[XmlArray("creditDatas")]
		[XmlArrayItem("creditData")]
		public List<CreditData> creditData;
	}

	[Serializable]
	public class CreditData
	{
		[XmlAttribute("text")]		public string text;
		[XmlAttribute("color")]
			public string color
		{
			get { return string.Format("{0:f3},{1:f3},{2:f3},{3:f3}", _color.r, _color.g, _color.b, _color.a); }
			// Expects four comma-separated floats parsed with the invariant culture, such as
			// "1.000,0.500,0.000,1.000" for orange. Fewer than four parts throws.
			set 
			{ 
				string[] split = value.Split(','); 
				_color = new Color( Convert.ToSingle(split[0], CultureInfo.InvariantCulture), Convert.ToSingle(split[1], CultureInfo.InvariantCulture), Convert.ToSingle(split[2], CultureInfo.InvariantCulture), Convert.ToSingle(split[3], CultureInfo.InvariantCulture) );
			} 
		}
		Color _color;
		[XmlAttribute("size")]		public int size;

		public Color GetColor()
		{
			return _color;
		}

		/// <summary>
		/// Goes through the color string property so _color is parsed the same way as XML data. The
		/// new object is returned and also set through out.
		/// </summary>
		public static CreditData Set(out CreditData newCreditData, string text, Color color, int size)
		{
			newCreditData			= new CreditData();
			newCreditData.text		= text;
			newCreditData.color		= string.Format("{0:f3},{1:f3},{2:f3},{3:f3}", color.r, color.g, color.b, color.a );
			newCreditData.size		= size;
			return newCreditData;
		}
	}

	public Transform	trScroll;
	public UIGrid		grid;
	public UILabel		baseLabel;

	private CreditRoot creditRoot;
	private Vector3	vScroll			= Vector3.zero;
	/// <summary>
	/// Scroll distance at which the credits close itself; SetData recomputes it.
	/// </summary>
	private float fMaxHeight		= 960f;

	void Start () 
	{
		UIEventListener.Get(this.gameObject).onClick = OnClose;
	}

	void OnClose(GameObject obj)
	{
		Show(false);
	}

	void Update () 
	{
		// Needs creditRoot, which SetData sets when the view is shown.
		vScroll.y					+= Time.deltaTime*creditRoot.delay;

		if(vScroll.y > fMaxHeight)
			Show(false);

		trScroll.localPosition		= vScroll;
	}

	public void Show(bool bShow)
	{
		UIManager.Inst.ShowUI(UIManager.NGType.Credit, bShow);
		this.gameObject.SetActive(bShow);

		if( !bShow )
		{
			// ui 지우기.
			for( int i=grid.transform.childCount-1;i >=0; --i )
			{
				if( grid.transform.GetChild(i).gameObject.activeSelf )
					GameObject.DestroyImmediate( grid.transform.GetChild(i).gameObject );
			}
		}
		else	SetData();
	}

	public void SetData()
	{
		TextAsset dataFile			= Resources.Load("Common/Notice/Credit") as TextAsset;
		creditRoot					= ObjectSerializer.Deserialize(dataFile.text, typeof(CreditRoot)) as CreditRoot;

		int maxCnt					= 0;
		int maxSize					= 10;
		foreach( CreditData data in creditRoot.creditData )
		{
			UILabel label			= (UILabel)Instantiate(baseLabel);
			label.transform.parent	= grid.transform;
			label.gameObject.SetActive(true);
			label.text				= data.text;
			label.fontSize			= data.size;
			label.color				= data.GetColor();

			maxSize					= maxSize<data.size?data.size:maxSize;
			++maxCnt;
		}


		// Uses the grid's cell height before the next line overwrites it. For example, 20 entries
		// with cellHeight 30 give 20*30+960 = 1560.
		fMaxHeight					= grid.cellHeight*maxCnt + 960;
		vScroll.y					= 0;
		// The largest font size plus one, with 10 as a floor, so at least 11. Largest size 24
		// gives 25.
		grid.cellHeight				= maxSize+1;
		grid.repositionNow			= true;
	}
}
