using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.ComponentModel.Design.Serialization;

namespace JalriVia
{
	/// <summary>
	/// Summary description for Shadow.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Shadow{
		/// <summary>
		/// Starting values come from Globals; the offsets are assigned to the fields directly, so
		/// the 0-10 check in the setters does not apply here.
		/// </summary>
		public Shadow(){
			_visible = Globals.ShowShadowByDefault;
			_xOffset = Globals.DefaultShadowOffset;
			_yOffset = Globals.DefaultShadowOffset;
			_color = Globals.DefaultShadowColor;
		}

		//
		// Theme Support
		//
		internal void ApplyThemeFromXmlNode(XmlNode node){
			// A null node leaves every setting unchanged.
			if(node == null)
				return ;

			foreach(XmlNode subnode in node.ChildNodes){
				// Any parse or range failure is rethrown as an XmlException naming the element and
				// its text; elements already applied stay applied.
				try{
					// Element names match regardless of case; unrecognised elements are ignored.
					switch(subnode.Name.ToLower()){
						case "visible":
							this.Visible = Convert.ToBoolean(subnode.InnerText);
							break;
						case "xoffset":
							this.XOffset = Convert.ToInt32(subnode.InnerText);
							break;
						case "yoffset":
							this.YOffset = Convert.ToInt32(subnode.InnerText);
							break;
						case "color":
							// Only a 7-character "#RRGGBB" value goes through FromHtml; anything
							// else is looked up as a color name.
							if(subnode.InnerText.StartsWith("#") && subnode.InnerText.Trim().Length == 7)
								this.Color = ColorTranslator.FromHtml(subnode.InnerText);
							else
								this.Color = Color.FromName(subnode.InnerText);
							break;
					}//switch
				}catch(Exception e){
					throw new XmlException("Could not process element '" + subnode.Name + "' value '" + subnode.InnerText + "'", e);
				}
			}
		}

		//
		// Properties
		//
		#region Visible
		private bool _visible;
		/// <summary>
		/// Gets or sets whether shadows are drawn. Possible values are true and false. The default value is false.
		/// </summary>
		[Description("Specifies if shadows should be drawn for charts"), DefaultValue(false), NotifyParentProperty(true)]
		public bool Visible{
			get{
				return _visible;
			}
			set{
				_visible = value;
			}
		}
		#endregion

		#region Color
		private Color _color;
		/// <summary>
		/// Gets or sets the shadow color. 
		/// </summary>
		[Description("Specifies if default colour for chart shadows"), DefaultValue(typeof(Color), "DarkGray"), NotifyParentProperty(true)]
		public Color Color{
			get{
				return _color;
			}
			set{
				_color = value;
			}
		}
		#endregion

		#region Shadow XOffset
		private int _xOffset;
		/// <summary>
		/// Gets or sets the X-axis offset for drawing shadows.
		/// </summary>
		[Description("Shadow Offset in X"), DefaultValue(4), NotifyParentProperty(true)]
		public int XOffset{
			get{
				return _xOffset;
			}
			set{
				// Accepts 0 to 10 inclusive, so 11 or -1 throws.
				if(value < 0 || value > 10)
					throw new ArgumentOutOfRangeException("XOffset");
				_xOffset = value;
			}
		}
		#endregion

		#region Shadow YOffset
		private int _yOffset;
		/// <summary>
		/// Gets or sets the Y Axis offset for drawing shadows.
		/// </summary>
		[Description("Shadow Offset in Y"), DefaultValue(4), NotifyParentProperty(true)]
		public int YOffset{
			get{
				return _yOffset;
			}
			set{
				if(value < 0 || value > 10)
					throw new ArgumentOutOfRangeException("YOffset");
				_yOffset = value;
			}
		}
		#endregion
	}
}
