/*
 * Declares a public class with only an empty parameterless constructor; it holds no state and
 * defines no other members.
 */
using System.ComponentModel; 
using System.ComponentModel.Design.Serialization; 
using System.ComponentModel.Design; 
using System.Xml.Serialization; 
using JalriVia;

namespace JalriVia.Designer
{ 
	/// <summary> 
	/// Summary description for ShadowObjectConverter. 
	/// </summary> 
	public class ShadowObjectConverter
	{ 
		public ShadowObjectConverter(){
			
		}
	} 
}
