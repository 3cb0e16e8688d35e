/*
 * Defines the XML-serializable model of a project file: a root object holding one station record
 * and an array of IED records, read and written by XmlSerializer under the namespace set on the
 * root attribute. The constructor fills every root member, so a new object serializes to a
 * complete document with a schemaLocation hint and an empty IED list. Several value-type fields
 * are paired with an XmlIgnore "...Specified" bool. By XmlSerializer's naming convention, that
 * flag decides whether the element is written, and the serializer sets it when the element was
 * present on reading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Siemens.Siprotec.XmlParserNET;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;

namespace Siemens.Fenbelia.IEC61850Logic.ProjectFile
{
	/// <summary>
	/// Summary description for SyskonProject.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="Siemens.Fenbelia.Syskon", IsNullable=false)]
	public class SyskonProject 
	{
		/// <summary>
		/// XmlSerializer writes the prefixes held here as namespace declarations on the root
		/// element; the constructor leaves it empty, so none are added unless a caller fills it.
		/// </summary>
		[System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
		public System.Xml.Serialization.XmlSerializerNamespaces xmlns;

		/// <summary>
		/// The attribute's namespace is the XML Schema instance namespace, so this is written as
		/// xsi:schemaLocation; the value pairs the root namespace with a schema file name,
		/// separated by a space.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute("schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string schemaLocation;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public StationInfo IEC61850Station;
		
		/// <summary>
		/// Because the element name is given and there is no wrapper element, each array item
		/// becomes its own sibling IED element directly under the root.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("IED", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public IedInfo[] IED;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool GracefullyShutdown;

		/// <summary>
		/// GracefullyShutdown is written only while this is true; the constructor sets both to
		/// false, so by default the element is left out.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public bool GracefullyShutdownSpecified;

		public SyskonProject()
		{
			this.xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
			this.schemaLocation = "Siemens.Fenbelia.Syskon SyskonProjectFileSchema.xsd";
			this.IEC61850Station = new StationInfo();
			// An empty array rather than null, so code can enumerate IED on a newly constructed
			// project without a null check.
			IedInfo[] IEDlocal = new IedInfo[0];
			this.IED = IEDlocal;
			this.GracefullyShutdown = false;
			this.GracefullyShutdownSpecified = false;
		}
	}

	/// <summary>
	/// Summary description for StationInfo.
	/// </summary>
	public class StationInfo 
	{
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string HierName;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ObjectName;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int ObjectID;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ManagerObjectType ObjectType = ManagerObjectType.NotSpecified;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Path;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DateTime Date;

		/// <summary>
		/// Date has no default value here; it is written only after a caller sets this flag to
		/// true.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public bool DateSpecified = false;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool SCDImportPossible = false;

		[System.Xml.Serialization.XmlIgnore()]
		public bool SCDImportPossibleSpecified = false;
	}

	/// <summary>
	/// Summary description for IedInfo.
	/// </summary>
	public class IedInfo 
	{
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name = string.Empty;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string HierName = string.Empty;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string IedId = string.Empty;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ObjectName = string.Empty;
		
		/// <summary>
		/// Held as a string because XmlSerializer maps the positiveInteger XML type to string,
		/// whereas StationInfo keeps its ObjectID as an int.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="positiveInteger")]
		public string ObjectID = string.Empty;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ManagerObjectType ObjectType = ManagerObjectType.NotSpecified;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Path = string.Empty;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DateTime Date;

		[System.Xml.Serialization.XmlIgnore()]
		public bool DateSpecified = false;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool ExplicitUserImport = false;

		[System.Xml.Serialization.XmlIgnore()]
		public bool ExplicitUserImportSpecified = false;

		/// <summary>
		/// Created up front, so every new IedInfo already has an IPInfo object to serialize.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public IPInfo IPInfo = new IPInfo();

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool NeedUpdate = false;

		[System.Xml.Serialization.XmlIgnore()]
		public bool NeedUpdateSpecified = false;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool NeedReimport = false;

		[System.Xml.Serialization.XmlIgnore()]
		public bool NeedReimportSpecified = false;
	}
}
