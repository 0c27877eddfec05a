using System;
using System.Xml.Serialization;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// Provides configuration of appender instances.
	/// </summary>
	[Serializable]
	public class LogAppenderSetting
	{
		#region Properties

		/// <summary>
		/// Stored as XML attributes; the parameterless constructor is needed by XmlSerializer.
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }
		[XmlAttribute]
		public string TypeName { get; set; }

		#endregion

		/// <summary>
		/// Constructs a log appender setting object
		/// </summary>
		public LogAppenderSetting()
		{
			
		}

		/// <summary>
		/// Constructs a log appender setting object
		/// </summary>
		public LogAppenderSetting( string name, string typeName )
		{
			Name = name;
			TypeName = typeName;
		}
	}
}
